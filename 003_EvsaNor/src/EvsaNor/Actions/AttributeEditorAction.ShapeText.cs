/*
 * Rebuilds a shape's two-part text after one part changes, and gives semantic objects an id when
 * they lack one.
 */
using System;
using System.Runtime.CompilerServices;
using System.Web;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;
using log4net;
using App.Text;
using ZenvoNia.Actions;
using ZenvoNia.Interfaces;
using ZenvoNia.Utils;
using EvsaNor.Utils;
namespace EvsaNor.Actions
{
	internal partial class AttributeEditorAction : AbstractClientAction, AttributeEditor
	{
		private void UpdateShapeText(string ObjectType, string newText)
		{
			string[] dataObjectStateFromText = AttributeEditorUtil.GetDataObjectStateFromText(this._shape.Text);
			string text = dataObjectStateFromText[0];
			string text2 = dataObjectStateFromText[1];
			// "D" replaces the second part and "S" or "R" replaces the first; any other type
			// writes the text back unchanged.
			if (ObjectType == "D")
			{
				text2 = newText;
			}
			else if (ObjectType == "S" || ObjectType == "R")
			{
				text = newText;
			}
			// A blank second part leaves only the first; otherwise the parts are joined by a
			// carriage return and followed by the suffix.
			if (string.IsNullOrWhiteSpace(text2))
			{
				this._shape.Text = text;
				return;
			}
			this._shape.Text = text + "\r" + text2 + StringDecoder.DecodedTextSuffix();
		}
		private void CheckId(dynamic shape)
		{
			if (shape.Data2 == null || string.IsNullOrEmpty(shape.Data2.ToString()))
			{
				// An id is made only when Data2 is null or empty.
				shape.Data2 = "ID" + Guid.NewGuid();
			}
		}
	}
}
