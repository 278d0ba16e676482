using EvsaNor.Upgrade;
using EvsaNor.Utils;

namespace BpmnHelpers
{
    class RemoveLegacyCellUpgrade : UpgradeToVersionBase
    {
        protected override void GeneralShapePreUpgrade(Microsoft.Office.Interop.Visio.Shape shp, string docVersion)
        {
            // 3_3_0 upgrade issue where old processes have a cell called "BPMN_clrCaseLookDock" but without a value
            // this leads to a crash in the next upgrade (3_3_0 -> 3_3_1)
            if (shp.Ext_IfCellExist("BPMN_clrCaseLookDock"))
                shp.Ext_DeleteRow((short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionAction, "BPMN_clrCaseLookDock");
        }
    }
}
