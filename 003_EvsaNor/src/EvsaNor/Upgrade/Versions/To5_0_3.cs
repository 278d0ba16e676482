/*
 * Upgrade step that strips the old sub-process type rows from task and sub-process shapes. It also
 * renames empty inner "Pool" shapes of pools to "Container". Both pool paths, the Upgrade_Pool
 * hook and ShapeInPageUpGrade, apply the same rename rule.
 */
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Upgrade.Versions
{
    internal class To5_0_3 : UpgradeToVersionBase
    {
        protected override void Upgrade_Task(Shape shape)
        {
            CompleteFixingSubProcessType(shape);
        }

        protected override void Upgrade_SubProcess(Shape shape)
        {
            CompleteFixingSubProcessType(shape);
        }

        private void CompleteFixingSubProcessType(Shape shape)
        {
            // Removes the adhoc and transaction property rows, then the User.isTransaction and
            // User.isAdhoc rows looked up in the action section, then the SubProcess_Type property
            // row.
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SubProcess_IsAdhoc");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "Prop.SubProcess_IsTransaction");

            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, "User.isTransaction");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, "User.isAdhoc");

            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "SubProcess_Type");
        }

        protected override void Upgrade_Pool(Shape shape)
        {
            foreach (Shape innerShape in shape.Shapes)
            {
                // Matches on either the local or the universal name. Only direct children are
                // checked, and a "Pool" child is renamed only when it has no sub-shapes of its
                // own.
                if ((innerShape.Name == "Pool" || innerShape.NameU == "Pool"))
                {
                    if(innerShape.Shapes.Count == 0)
                    {
                        // Both Name and NameU are set, so the shape reads as "Container" under
                        // either lookup.
                        innerShape.Name = "Container";
                        innerShape.NameU = "Container";
                    }
                }
            }
        }

        public override void ShapeInPageUpGrade(string masterName, Shape shape)
        {
            // Only shapes whose master name is exactly "Pool" are changed; other masters pass
            // through untouched.
            if(masterName == "Pool")
            {
                foreach (Shape innerShape in shape.Shapes)
                {
                    if ((innerShape.Name == "Pool" || innerShape.NameU == "Pool"))
                    {
                        if (innerShape.Shapes.Count == 0)
                        {
                            innerShape.Name = "Container";
                            innerShape.NameU = "Container";
                        }
                    }
                }
            }
        }
    }
}
