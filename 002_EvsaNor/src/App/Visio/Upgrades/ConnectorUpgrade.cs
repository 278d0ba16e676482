/*
 * Upgrade step that gives six connector-like shape kinds the same treatment: association, sequence
 * flow, message flow, data association, dynamic connector and conversation link shapes all pass
 * through ApplyConnectorFormulas.
 */
using App.Text;
using EvsaNor.Upgrade;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;

namespace App.Visio.Upgrades
{
    internal class ConnectorUpgrade : UpgradeToVersionBase
    {
        protected override void Upgrade_Association(Shape shape)
        {
            ApplyConnectorFormulas(shape);
        }

        protected override void Upgrade_SequenceFlow(Shape shape)
        {
            ApplyConnectorFormulas(shape);
        }

        protected override void Upgrade_MessageFlow(Shape shape)
        {
            ApplyConnectorFormulas(shape);
        }

        protected override void Upgrade_DataAssociation(Shape shape)
        {
            ApplyConnectorFormulas(shape);
        }

        protected override void Upgrade_Dynamicconnector(Shape shape)
        {
            ApplyConnectorFormulas(shape);
        }

        protected override void Upgrade_ConversationLink(Shape shape)
        {
            ApplyConnectorFormulas(shape);
        }

        /// <summary>
        /// FormulaForceU writes both formulas even into guarded cells, so every upgraded connector
        /// ends with these two formulas whatever the cells held before.
        /// </summary>
        private void ApplyConnectorFormulas(Shape shape)
        {
            shape.Ext_GetCell(StringTable.GetString616()).FormulaForceU = StringTable.GetString2017();
            shape.Ext_GetCell(StringTable.GetString607()).FormulaForceU = StringTable.GetString2018();
        }
    }
}
