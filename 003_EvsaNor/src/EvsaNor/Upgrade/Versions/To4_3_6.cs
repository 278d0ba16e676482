/*
 * Gives shapes passed to the pre-upgrade step a Semantic Link action row, except those whose
 * master is Page, attachment or Comment.
 */
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Upgrade.Versions
{
    internal class To4_3_6 : UpgradeToVersionBase
    {
        protected override void GeneralShapePreUpgrade(Shape shape, string masterName)
        {
            if (masterName == "Page" || masterName == "attachment" || masterName == "Comment")
                return;

            // The action queues a Visio marker event whose text ends with the shape's ID, so shape
            // 7 yields "Attribute-extensionElements.semanticLink-7".
            shape.Ext_AddActionRow("SemanticLink",
                                   "QUEUEMARKEREVENT(\"Attribute-extensionElements.semanticLink-\"&ID())",
                                   "Semantic Link",
                                   "Y3",
                                   "FALSE",
                                   true);
        }
    }
}
