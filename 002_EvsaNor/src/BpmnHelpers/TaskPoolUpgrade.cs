/*
 * An upgrade step that strips secondary-label property and action rows from tasks and
 * sub-processes, and renames empty "Lanes" children of pools to "Lane". The base class picks
 * Upgrade_Task, Upgrade_SubProcess or Upgrade_Pool by master name through reflection.
 * ShapeInPageUpGrade applies the same rename when the master is named "Lanes".
 */
using EvsaNor.Upgrade;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;

namespace BpmnHelpers
{
    class TaskPoolUpgrade : UpgradeToVersionBase
    {
        protected override void Upgrade_Task(Shape shape)
        {
            ChangeSecondaryLabelTo2(shape);
        }
        protected override void Upgrade_SubProcess(Shape shape)
        {
            ChangeSecondaryLabelTo2(shape);
        }

        /// <summary>
        /// Removes three custom-property rows and two action rows by name; task and sub-process
        /// shapes share this cleanup.
        /// </summary>
        private void ChangeSecondaryLabelTo2(Shape shape)
        {
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "BPMNSecondaryContainerText");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "BPMNSecondaryContainerText2");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, "BPMNSecondaryLabel");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, "BPMNSecondaryLabel2");
            shape.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, "BPMNAssociatedInformationControl");
        }

        protected override void Upgrade_Pool(Shape shape)
        {
            // Only direct children are checked. A child matched by either its local or universal
            // name is renamed only when it has no sub-shapes, so a lanes container with content
            // keeps its name.
            foreach (Shape s in shape.Shapes)
            {
                if (s.Name == "Lanes" || s.NameU == "Lanes")
                {
                    if (s.Shapes.Count == 0)
                    {
                        s.Name = "Lane";
                        s.NameU = "Lane";
                    }
                }
            }
        }

        public override void ShapeInPageUpGrade(string masterName, Shape shape)
        {
            if (masterName == "Lanes")
            {
                foreach (Shape s in shape.Shapes)
                {
                    if (s.Name == "Lanes" || s.NameU == "Lanes")
                    {
                        if (s.Shapes.Count == 0)
                        {
                            s.Name = "Lane";
                            s.NameU = "Lane";
                        }
                    }
                }
            }
        }
    }
}
