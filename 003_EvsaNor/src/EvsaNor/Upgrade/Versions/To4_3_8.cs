/*
 * Upgrades choreography task and sub-choreography shapes by replacing their Height formula. The
 * new formula keeps the current height but enforces a minimum that grows with the participant
 * count.
 */
using Microsoft.Office.Interop.Visio;
using EvsaNor.Utils;

namespace EvsaNor.Upgrade.Versions
{
    class To4_3_8 : UpgradeToVersionBase
    {
        protected override void Upgrade_ExpandedSubChoreography(Shape shape)
        {
            SetMinHeight(shape);
        }
        protected override void Upgrade_SubChoreography(Shape shape)
        {
            SetMinHeight(shape);
        }
        protected override void Upgrade_ChoreographyTask(Shape shape)
        {
            SetMinHeight(shape);
        }

        private void SetMinHeight(Shape shape)
        {
            // Shapes lacking either participant-number property keep their Height formula
            // unchanged.
            if (shape.Ext_IfCellExist("Prop.ChoreographyActivity_TopParticipantNumber")
                && shape.Ext_IfCellExist("Prop.ChoreographyActivity_BottomParticipantNumber"))
            {
                double height = shape.Ext_GetCell("Height")[VisUnitCodes.visInches];
                // BOUND with type 0 keeps the height between the minimum and 50 inches. With 1 top
                // and 2 bottom participants, the minimum is 3*0.25+0.5 = 1.25 inches. The
                // invariant culture keeps a decimal point in the number.
                shape.Ext_GetCell("Height").FormulaU = "BOUND("+height.ToString(System.Globalization.CultureInfo.InvariantCulture) + "IN,0,FALSE,((Prop.ChoreographyActivity_TopParticipantNumber+Prop.ChoreographyActivity_BottomParticipantNumber)*0.25+0.5),50IN)";
            }
        }
    }
}
