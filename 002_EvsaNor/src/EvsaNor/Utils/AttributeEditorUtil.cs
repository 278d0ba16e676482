/*
 * Sets a collection flag cell on Visio data-object shapes from a text value, and splits a label
 * text into a plan part and a production part. UpdateDataObjectCollectionProp writes the chosen
 * formula to the given shape, then scans every page of its document. It rewrites the same cell on
 * each data-object shape whose JSON Id label text matches the id, ignoring case.
 * GetDataObjectStateFromText returns a two-element array.
 */
using App.Text;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reflection;

namespace EvsaNor.Utils
{
    [ComVisible(true)]
    public static class AttributeEditorUtil
    {
        public static void UpdateDataObjectCollectionProp(string dataObjectId, string value, Microsoft.Office.Interop.Visio.Shape shape)
        {
            string formula;
            // The comparison ignores case; any other value, including null, selects the false
            // formula.
            if (String.Equals(value, StringTable.GetString338(), StringComparison.OrdinalIgnoreCase))
            {
                formula = Def.Formulae_True();
            }
            else
            {
                formula = Def.Formulae_False();
            }

            // self updating
            shape.Ext_GetCell(Def.DataObjectCollectionPropName()).FormulaU = formula;

            // other process-reference objects who point to this dataObject
            foreach (Page pg in shape.Document.Pages)
            {
                foreach (Shape s in pg.Shapes)
                {
                    // Shapes built from any other master are skipped; the passed shape is
                    // rewritten again if it matches.
                    if (s.Ext_GetMasterName() == Def.EXT_DataObject())
                    {
                        dynamic dataObj = s.Ext_GetJsonShape();
                        // Each step short-circuits, so a missing Id or Label stops the check
                        // before the next member is read.
                        bool ifReferback = dataObj.Id != null ? true : false;
                        ifReferback = ifReferback && dataObj.Id.Label != null ? true : false;
                        ifReferback = ifReferback && String.Equals(dataObj.Id.Label.Text, dataObjectId, StringComparison.OrdinalIgnoreCase) ? true : false;

                        if (ifReferback)
                        {
                            s.Ext_GetCell(Def.DataObjectCollectionPropName()).FormulaU = formula;
                        }
                    }
                }
            }
        }

        [Obfuscation(Exclude = true)]
        public static void UpdateDataObjectRef(dynamic dataObj, Shape shape)
        {
            // Unlike the method above, this compares LabelText with ==, so case matters, and only
            // this one shape is updated.
            shape.Ext_GetCell(Def.DataObjectCollectionPropName()).FormulaU = dataObj.LabelText == StringTable.GetString338() ? Def.Formulae_True() : Def.Formulae_False();
        }

        public static string[] GetDataObjectStateFromText(string text)
        {
            // default
            string plan = Def.UNDEFINED(), prod = Def.UNDEFINED();

            // Both markers must be present. Plan is the text before the first plan marker, and
            // prod is the text after it, with one character skipped, up to the first prod marker.
            // If the prod marker comes first, Substring throws.
            if (text.Contains(Def.PLAN_STATE()) && text.Contains(Def.PROD_STATE()))
            {
                plan = text.Substring(0, text.IndexOf(Def.PLAN_STATE())).Trim();
                prod = text.Substring(text.IndexOf(Def.PLAN_STATE()) + 1, text.IndexOf(Def.PROD_STATE()) - text.IndexOf(Def.PLAN_STATE()) - 1).Trim();
            } else {
                // plain text
                plan = text;
            }

            // Plan is always first and prod second; when the markers are missing, prod keeps the
            // UNDEFINED default.
            string[] states = { plan, prod };
            return states;
        }
    }
}
