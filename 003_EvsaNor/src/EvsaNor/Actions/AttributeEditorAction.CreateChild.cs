/*
 * Creates a semantic child under a parent element, registers it in _usedObjects by its
 * Attributes.Id and attaches it to the parent under the class part of childName. The first child
 * of a class is stored as a single object, the second turns it into an array, and later ones are
 * appended. Then the optional properties go to the semantic model and the shape and document
 * properties are written back.
 */
using System;
using System.Linq;
using ZenvoNia.Actions;
using ZenvoNia.Interfaces;
using ZenvoNia.Models;
using static ZenvoNia.Utils.DynamicJson;
using EvsaNor.Models;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvsaNor.Actions
{
	using Configuration = ZenvoNia.Models.Configuration;

	partial class AttributeEditorAction : AbstractClientAction, AttributeEditor
	{
		public string createChild(string bpmnElement, string childName, string properties, string namespace_)
		{
			// "Class.Child" gives the editor name "Child" and the class "Class"; without a dot,
			// IndexOf returns -1, so both are the whole name.
			string attributeEditorChildName = childName.Substring(childName.IndexOf(".") + 1);
			string childClassName = childName.Contains(".") ? childName.Substring(0, childName.IndexOf('.')) : childName;

			dynamic newChild = DynamicJsonDiagram.GetNewSemanticChild(attributeEditorChildName, namespace_);

			if (!string.IsNullOrWhiteSpace(properties))
			{
				dynamic propertiesAcc = JObject.Parse(properties);
				if (propertiesAcc.Attributes != null)
				{
					// Only Attributes is taken from properties, and it replaces the generated one,
					// so the Id registered below may come from the caller.
					newChild.Attributes = propertiesAcc.Attributes;
				}
			}

			UpdateUsedObjects(newChild);
			_usedObjects[(string)newChild.Attributes.Id] = newChild;

			BpmnElement parent = JsonConvert.DeserializeObject<BpmnElement>(bpmnElement);
			dynamic pChild = GetOrSetProperty(_usedObjects[parent.Id], childClassName);
			if (pChild == null || pChild.ToString() == "")
			{
				JObject newObject = new JObject();
				newObject = newChild;
				GetOrSetProperty(_usedObjects[parent.Id], childClassName, newObject, PropertyAction.Set);
			}
			else
			{
				if (pChild.GetType() == typeof(JObject))
				{
					JArray arr = new JArray();
					arr.Add(pChild);
					// The existing child's id is re-registered to arr[0], so it refers to the
					// element the array now holds.
					_usedObjects[(string)pChild.Attributes.Id] = arr[0];
					arr.Add(newChild);
					GetOrSetProperty(_usedObjects[parent.Id], childClassName, arr, PropertyAction.Set);
				}
				else
				{
					if (pChild.GetType() == typeof(JArray))
					{
						pChild.Add(newChild);
					}
					else
					{
						throw new Exception("The given child is null");
					}
				}
			}

			if (!string.IsNullOrEmpty(properties))
			{
				UpdateSemanticModel(newChild.ToString(), properties, null);
			}

			Configuration.Instance.Debug("child created " + bpmnElement + "." + childName + "=" + newChild);

			if (_isAttachmentAttribute)
			{
				UpdateHasAttachmentCell();
			}
			UpdateShapeProperties();
			UpdateDocumentProperties();
			if (_isSemanticLinkAttribute)
			{
				UpdateAcceleratorsWindow();
			}
			return JsonConvert.SerializeObject(newChild);
		}
	}
}
