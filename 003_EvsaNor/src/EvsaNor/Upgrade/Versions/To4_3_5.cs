/*
 * An upgrade step that sends six connector-like shape kinds through one helper. The helper makes
 * line colour fully opaque and replaces the LineColor formula. FormulaForceU writes both cells
 * even when they are guarded.
 */
using Microsoft.Office.Interop.Visio;
using EvsaNor.Utils;
using ZenvoNia.Utils;
using static EvsaNor.CustomProperties.CustomPropertiesManager;

namespace EvsaNor.Upgrade.Versions
{
    class To4_3_5 : UpgradeToVersionBase
    {
        protected override void Upgrade_Association(Shape shape)
        {
          upgradeLineColors(shape);
        }

        protected override void Upgrade_SequenceFlow(Shape shape)
        {
          upgradeLineColors(shape);
        }

        protected override void Upgrade_MessageFlow(Shape shape)
        {
          upgradeLineColors(shape);
        }

        protected override void Upgrade_DataAssociation(Shape shape)
        {
          upgradeLineColors(shape);
        }

        protected override void Upgrade_Dynamicconnector(Shape shape)
        {
          upgradeLineColors(shape);
        }

        protected override void Upgrade_ConversationLink(Shape shape)
        {
          upgradeLineColors(shape);
        }

        private void upgradeLineColors(Shape shape)
        {
          shape.Ext_GetCell("LineColorTrans").FormulaForceU = "0%";
          // The result is 0 when BegTrigger and EndTrigger both have local formulas and the last
          // transform trigger is neither of them; otherwise it is RGB(255,0,0), which is red.
          // GUARD keeps the formula from being overwritten, and DEPENDSON recalculates it whenever
          // User.Trigger changes.
          shape.Ext_GetCell("LineColor").FormulaForceU = "GUARD(IF(AND(LOCALFORMULAEXISTS(BegTrigger),LOCALFORMULAEXISTS(EndTrigger),NOT(_XFTRIGGER(EventXFMod)=EndTrigger),NOT(_XFTRIGGER(EventXFMod)=BegTrigger)),\"0\",\"RGB(255,0,0)\")+DEPENDSON(User.Trigger))";
        }
    }
}
