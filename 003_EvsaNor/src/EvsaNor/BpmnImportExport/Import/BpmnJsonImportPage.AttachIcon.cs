/*
 * Two helpers for the import. SetAttachIcon sets an icon cell when a node's document list holds an
 * entry of the attachment kind. FixLineFeedForVisio turns escaped line breaks in JSON text into
 * real ones.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using App.Text;
using ZenvoNia.Models;
using ZenvoNia.Utils;
using EvsaNor.Models;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;

#endregion

namespace EvsaNor.BpmnImportExport.Import
{
    internal partial class BpmnJsonImportPage
    {
        private void SetAttachIcon(Shape visioShape, dynamic bpmnShape)
        {
            if (bpmnShape.Documents != null &&
                bpmnShape.Documents[StringDecoder.DecodedString290()] != null)
            {
                // The decoded member name is invoked through reflection as a public static method
                // of DynamicJson, and its result must be enumerable.
                var documents = typeof(DynamicJson).InvokeMember(StringDecoder.DecodedString265(),
                    BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Static,
                    null, null, new object[] { bpmnShape.Documents[StringDecoder.DecodedString290()] });

                foreach (dynamic doc in (IEnumerable) documents)
                {
                    // Every matching entry writes the same formula, so several attachments give
                    // the same result as one.
                    if (doc[StringDecoder.DecodedString259()] == StringDecoder.AttachmentKind())
                    {
                        visioShape.Ext_GetCell(StringDecoder.AttachIconCell()).FormulaU = StringDecoder.AttachIconFormula();
                    }
                }
            }
        }

        private string FixLineFeedForVisio(dynamic text)
        {
            if (text != null)
            {
                // A backslash followed by n, as in a\nb, becomes a, Environment.NewLine, b. Null
                // input returns null.
                return ((string) text).Replace(@"\n", Environment.NewLine);
            }
            return null;
        }
    }
}
