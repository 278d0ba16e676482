/*
 * Base action for editing one text property of a shape through a DefineStructureDialog, and for
 * keeping a document-level list of values offered for it. Subclasses supply the shape property
 * name, the document property name, the property names scanned across the document, and the dialog
 * title and text. InternalRun reads the current value, shows the dialog and writes the result back
 * to the shape. GetPossiblePropertyValues merges values found on shapes with those saved on the
 * document sheet. SetPossiblePropertyValues writes a list back to that sheet, adding its row first
 * when absent.
 */
using Microsoft.Office.Interop.Visio;
using System.Collections.Generic;

namespace EvsaNor.Actions
{
    using ZenvoNia.API;
    using ZenvoNia.Actions;
    using EvsaNor.CustomProperties;
    using EvsaNor.Forms;
    using System;
    using System.Collections;
    using App.Text;

    public abstract class BindingDefinition : AbstractClientAction
    {
        /// <summary>
        /// Prefix of the name of a shape data cell: the one CustomPropertiesManager reads with.
        /// </summary>
        private static readonly string EXT_SHAPE_RESULT_COL = StringDecoder.DecodedString279();

        /// <summary>
        /// Shape whose property is edited; subclasses can swap it through the Shape property.
        /// </summary>
        private Microsoft.Office.Interop.Visio.Shape shape;

        public BindingDefinition(CommonGARLATORServiceClient client, Shape shape) : base(client)
        {
            this.shape = shape;
        }

        protected abstract string GetPropertyName();
        protected abstract string GetDocumentPropertyName();
        protected abstract List<string> GetPossiblePropertyNames();
        public abstract string GetDialogTitle();

        public abstract string GetDialogText();

        protected override void InternalRun()
        {
            string labels = "";

            string propertyName = GetPropertyName();
            labels = CustomPropertiesManager.GetCustomProperyValue(shape, propertyName);

            DefineStructureDialog defineStructure = new DefineStructureDialog(labels, this);
            if (defineStructure.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                string value = defineStructure.Structure;
                // Any formula_escape inside the value becomes http_s_conv, so the only
                // formula_escape pair in the written formula is the one that wraps it.
                value = value.Replace(DefineStructureDialog.formula_escape, DefineStructureDialog.http_s_conv);

                try
                {
                    // get_CellsU throws when the shape has no such cell, and the catch then
                    // creates the property with the unwrapped value.
                    shape.get_CellsU(EXT_SHAPE_RESULT_COL + propertyName).FormulaU = DefineStructureDialog.formula_escape + value + DefineStructureDialog.formula_escape;
                }
                catch (Exception)
                {
                    try
                    {
                        CustomPropertiesManager.AddCustomProperty(shape, propertyName, value);
                    }
                    catch
                    {
                    }
                }
            }
        }

        public List<string> GetPossiblePropertyValues()
        {
            var structures = GatherShapeData();

            // CellExistsU returns -1 when the cell exists; the 0 argument also counts inherited
            // cells.
            if (shape.Document.DocumentSheet.CellExistsU[EXT_SHAPE_RESULT_COL + GetDocumentPropertyName(), 0] == (-1))
            {
                string savedJsr = shape.Document.DocumentSheet.CellsU[EXT_SHAPE_RESULT_COL + GetDocumentPropertyName()].get_ResultStr(0);
                // Saved parts are split on ';' and added after the shape values, skipping
                // CommonConstants.Empty and duplicates, so saved "a;b" with shapes giving ["b"]
                // yields ["b","a"].
                foreach (var structureFromDoc in savedJsr.Split(';'))
                {
                    if (!(CommonConstants.Empty.Equals(structureFromDoc)) && !structures.Contains(structureFromDoc))
                    {
                        structures.Add(structureFromDoc);
                    }
                }
            }

            return structures;
        }

        public void SetPossiblePropertyValues(List<string> values)
        {
            // Without the cell, a row is added at the end of the document's custom properties
            // section, named after the document property and given JsrListName as its Invisible
            // formula.
            if (shape.Document.DocumentSheet.CellExistsU[EXT_SHAPE_RESULT_COL + GetDocumentPropertyName(), 0] == 0)
            {
                short row = shape.Document.DocumentSheet.AddRow((short)VisSectionIndices.visSectionProp, (short)VisRowIndices.visRowLast, (short)VisRowTags.visTagDefault);

                shape.Document.DocumentSheet.CellsSRC[(short)VisSectionIndices.visSectionProp, row, (short)VisCellIndices.visCustPropsValue].RowNameU = GetDocumentPropertyName();
                shape.Document.DocumentSheet.CellsSRC[(short)VisSectionIndices.visSectionProp, row, (short)VisCellIndices.visCustPropsInvis].FormulaU = DefineStructureDialog.JsrListName;
            }

            // Overwrites the whole saved list with the values joined by json_jsr_delimiter and
            // wrapped in formula_escape.
            shape.Document.DocumentSheet.CellsU[EXT_SHAPE_RESULT_COL + GetDocumentPropertyName()].FormulaU = DefineStructureDialog.formula_escape + string.Join(DefineStructureDialog.json_jsr_delimiter, values.ToArray()) + DefineStructureDialog.formula_escape;
        }

        /// <summary>
        /// Visits the top-level shapes of every page and every listed property name, keeping
        /// distinct non-Empty values in first-seen order.
        /// </summary>
        protected List<string> GatherShapeData()
        {
            List<string> structures = new List<string>();
            IEnumerable<string> PROP_NAMES = GetPossiblePropertyNames();
            foreach (Page page in shape.Document.Pages)
            {
                foreach (Shape pageShape in page.Shapes)
                {
                    foreach (var propName in PROP_NAMES)
                    {
                        string labelValue = CustomPropertiesManager.GetCustomProperyValue(pageShape, propName);
                        if (!(CommonConstants.Empty.Equals(labelValue)) && !structures.Contains(labelValue))
                        {
                            structures.Add(labelValue);
                        }
                    }
                }
            }

            return structures;
        }

        protected Shape Shape
        {
            get
            {
                return this.shape;
            }
            set
            {
                this.shape = value;
            }
        }
    }
}
