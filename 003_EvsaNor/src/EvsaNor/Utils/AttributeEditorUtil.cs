/*
 * Writes Visio ShapeSheet cells so that data object and call activity shapes match values set in
 * the attribute editor, and splits a data object label into name and state.
 * UpdateDataObjectCollectionProp first sets the collection flag on the edited shape. It then walks
 * every page and sets the same flag on each "Data Object" shape whose JSON properties reference
 * the same data object id, keeping clones in step. The other update methods change only the shape
 * they are given.
 */
using EvsaNor.Managers;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Reflection;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Utils
{
    public static class AttributeEditorUtil
    {
        public static void UpdateDataObjectCollectionProp(string dataObjectId, string value, Shape shape)
        {
            string collectionFormulaU;

            // Only "true" in any letter case gives TRUE; null, empty or any other text gives
            // FALSE.
            if (string.Equals(value, "true", StringComparison.OrdinalIgnoreCase))
            {
                collectionFormulaU = "TRUE";
            }
            else
            {
                collectionFormulaU = "FALSE";
            }

            shape.Ext_GetCell("Prop.isCollection").FormulaU
                  = collectionFormulaU;

            foreach (Page page in shape.Document.Pages)
            {
                foreach (Shape pageShape in page.Shapes)
                {
                    if ("Data Object" == pageShape.Ext_GetMasterName())
                    {
                        //check if it's a clone of this data object
                        dynamic parsedJsonShape = pageShape.Ext_GetJsonShape();

                        // Shapes whose JSON lacks properties or a dataObjectRef are skipped, and
                        // the id match ignores case.
                        if (parsedJsonShape.properties != null)
                        {
                            if (parsedJsonShape.properties.dataObjectRef != null &&
                            string.Equals(parsedJsonShape.properties.dataObjectRef.Value, dataObjectId, StringComparison.OrdinalIgnoreCase))
                            {
                                pageShape.Ext_GetCell("Prop.isCollection").FormulaU
                                    = collectionFormulaU;
                            }
                        }
                    }
                }
            }
        }

        [Obfuscation(Exclude = true)]
        public static void UpdateDataObjectRef(dynamic dataObj, Shape shape)
        {
            if (dataObj.isCollection == "true")
            {
                shape.Ext_GetCell("Prop.isCollection").FormulaU
                    = "TRUE";
            }
            else
            {
                shape.Ext_GetCell("Prop.isCollection").FormulaU
                    = "FALSE";
            }
        }

        /// <summary>
        /// Shows the shape as a call activity while the attribute editor has set an element for
        /// it to call, and as a plain activity when it has none.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public static void UpdateCallActivityManageDesigner(dynamic calledElement, Shape shape)
        {
            // Shapes that lack this cell are left unchanged.
            if (shape.Ext_IfCellExist("Prop.CallActivity_IsCallActivity"))
            {
                shape.Ext_GetCell("Prop.CallActivity_IsCallActivity").FormulaU = calledElement != null ? "TRUE" : "FALSE";
            }
        }

        public static string[] GetDataObjectStateFromText(string text)
        {
            string objectName = "";
            string dataObjectState = "";

            // Example: "Order [ approved ]" has "[" at index 6, giving name "Order" and state
            // "approved" after trimming. Text without both brackets becomes the whole name, with
            // an empty state.
            if (text.Contains("[") && text.Contains("]"))
            {
                objectName = text.Substring(0, text.IndexOf("[")).Trim();
                dataObjectState = text.Substring(text.IndexOf("[") + 1, text.IndexOf("]") - text.IndexOf("[") - 1).Trim();
            }
            else
            {
                objectName = text;
            }

            return new string[] { objectName, dataObjectState };
        }
    }
}
