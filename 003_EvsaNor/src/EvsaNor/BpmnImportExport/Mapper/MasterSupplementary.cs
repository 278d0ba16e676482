using Microsoft.Office.Interop.Visio;
using EvsaNor.Utils;
using EvsaNor.BpmnImportExport.BpmnImportExport.Mapper;
using System.Reflection;

namespace EvsaNor.BpmnImportExport.Mapper
{
    /// <summary>
    /// This class is for supplementary Visio to BPMN XML conversion.
    /// </summary>
    [Obfuscation(Exclude = true)]
    class MasterSupplementary : IPropertyMap
    {
        /// <summary>
        /// Gets or sets the Visio cell name.
        /// </summary>
        public string VisioCellName { get; set; }

        /// <summary>
        /// Gets or sets the Visio cell value.
        /// </summary>
        public string VisioCellValue { get; set; }

        #region IPropertyMap Members

        /// <summary>
        /// Sets the cell value to Visio shape.
        /// </summary>
        /// <param name="visioShape"><c>Visio.Shape</c> instance.</param>
        public void SetCellValue(Shape visioShape, object bpmnShape)
        {
            visioShape.Ext_GetCell(this.VisioCellName).FormulaU = this.VisioCellValue;
        }

        public void SetBpmnShapeProp(Shape visioShape, object bpmnShape)
        {
        }

        #endregion
    }
}
