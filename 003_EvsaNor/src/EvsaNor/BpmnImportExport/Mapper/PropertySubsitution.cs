#pragma warning disable All
using System;
using System.Linq;
using Microsoft.Office.Interop.Visio;
using ZenvoNia.Utils;
using EvsaNor.Utils;
using App.Text;

namespace EvsaNor.BpmnImportExport.Mapper
{
    [System.Reflection.Obfuscation(Exclude = true)] // Do not obfuscate this class
    internal class PropertySubsitution : EvsaNor.BpmnImportExport.BpmnImportExport.Mapper.IPropertyMap
    {
        public void SetCellValue(Shape visioShape, Object bpmnShape)
        {
            Cell visioCell = visioShape.Ext_GetCell(VisioCellName);

            visioCell.FormulaU = StringDecoder.DecodedString185() + DynamicJson.GetStringValueFast(bpmnShape, BpmnPropName) + StringDecoder.DecodedString185();
        }

        // retrieve the shape option property name from visio shape and set the value for the
        // bpmn json shape 
        public void SetBpmnShapeProp(Shape visioShape, Object bpmnShape)
        {
            DynamicJson.SetValue(bpmnShape, BpmnPropName, visioShape.Ext_GetCell(VisioCellName).FormulaU.Replace(StringDecoder.DecodedString185(), StringDecoder.DecodedString110()));
        }

        public string BpmnPropName { get; set; }

        public string VisioCellName { get; set; }
    }
}
