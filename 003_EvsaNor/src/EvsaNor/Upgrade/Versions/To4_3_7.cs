/*
 * Upgrade step that removes the Actions.properties action row from shapes before the general shape
 * upgrade.
 */
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Upgrade.Versions
{
    class To4_3_7 : UpgradeToVersionBase
    {
        protected override void GeneralShapePreUpgrade(Shape shape, string masterName)
        {
            // Shapes lacking the row are left unchanged.
            if (shape.Ext_IfCellExist("Actions.properties"))
                shape.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, "Actions.properties");
        }
    }
}
