/*
 * Base class for one version step of a shape upgrade. A subclass named after its target version
 * overrides per-master hooks, and UpgradeToThisVersion routes each shape to the hook that matches
 * its master name. After the hook runs, cells queued in NeedToTrigger are triggered on every shape
 * of every page in the shape's document. Post-processing then runs, and the target version is
 * written into the shape. The NewStencils argument is kept in a field so hooks can use it.
 */
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace EvsaNor.Upgrade
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public abstract class UpgradeToVersionBase
    {
        private List<CellAddress> _needToTrigger;

        protected NewStencils NewStencils;

        /// <summary>
        /// Derived from the concrete type's name: a subclass named To2_1 gives "2_1" and then
        /// Version 2.1, so subclass names must parse as a version once every "To" is removed and
        /// underscores become dots.
        /// </summary>
        public Version ToVersionId
        {
            get { return new Version(GetType().Name.Replace("To", "").Replace("_", ".")); }
        }

        /// <summary>
        /// Created on first use; hooks add cells here to have them triggered across the document.
        /// This class never clears the list, so entries stay across calls on the same instance.
        /// </summary>
        protected List<CellAddress> NeedToTrigger
        {
            get
            {
                if (_needToTrigger == null)
                {
                    _needToTrigger = new List<CellAddress>();
                }
                return _needToTrigger;
            }
        }

        public void UpgradeToThisVersion(string masterName, Shape shape, NewStencils newStencils)
        {
            this.NewStencils = newStencils;
            // Examples: "Embedded_Data_Object" becomes Upgrade_DataObject; "Dynamic_connector"
            // keeps its lowercase c and becomes Upgrade_Dynamicconnector, because the
            // case-sensitive "_-_Dynamic_Connector" removal does not match it.
            string methodName = "Upgrade_" + masterName.Replace("_-_Dynamic_Connector", "")
                .Replace("Embedded_", "")
                .Replace("_", "");
            // Looked up on the base type, where every hook is declared protected; Invoke then
            // dispatches to the subclass override because the hooks are virtual.
            MethodInfo dynMethod = typeof(UpgradeToVersionBase).GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance);

            // A master with no matching hook returns here, so no triggers, general hooks or
            // version stamp are applied.
            if (dynMethod == null)
            {
                return;
            }

            dynMethod.Invoke(this, new Object[] { shape });

            // Runs after the master-specific hook and before the queued triggers.
            GeneralShapePreUpgrade(shape, masterName);

            foreach (Page page in shape.Document.Pages)
            {
                foreach (Shape innerShape in page.Shapes)
                {
                    foreach (CellAddress cell in NeedToTrigger)
                    {
                        // Only shapes that have the named cell are touched; the section and row
                        // come from that shape, and the column comes from the queued address.
                        if (innerShape.Ext_IfCellExist(cell.CellName))
                        {
                            var cellToTrigger = innerShape.Ext_GetCell(cell.CellName);
                            innerShape.get_CellsSRC(cellToTrigger.Section, cellToTrigger.Row, (short)cell.Column).Trigger();
                        }
                    }
                }
            }

            GeneralShapePostUpgrade(shape, masterName);

            UpgradeStencilVersion(shape, masterName);
        }

        private void UpgradeStencilVersion(Shape shape, string masterName)
        {
            // Page sheets and embedded images are not stamped with the version.
            bool shapeIsDisplayedOnStencil = shape.ContainingPage != null && shape.ContainingPage.PageSheet == shape;
            bool applyToEmbeddedImage = masterName == "Embedded_Image";
            if (shapeIsDisplayedOnStencil || applyToEmbeddedImage)
            {
                return;
            }
            // The version is wrapped in double quotes so the cell formula evaluates to a string
            // such as 2.1 rather than a number.
            shape.Ext_GetCell(API.ProductMetadataConfigurationManager.PreferenceExtensionAreaName).Formula = "\"" + ToVersionId.ToString() + "\"";
        }

        #region Overrideable methods - Allow shapes to be upgraded.
        /// <summary>
        /// These default hooks do nothing, so a subclass overrides only the masters whose shapes
        /// change in its version; each name must match the one UpgradeToThisVersion derives from
        /// the master name.
        /// </summary>
        protected virtual void Upgrade_Task(Shape shape) { }

        protected virtual void Upgrade_DataObject(Shape shape) { }

        protected virtual void Upgrade_IntermediateEvent(Shape shape) { }

        protected virtual void Upgrade_EndEvent(Shape shape) { }

        protected virtual void Upgrade_SubProcess(Shape shape) { }

        protected virtual void Upgrade_ExpandedSubProcess(Shape shape) { }

        protected virtual void Upgrade_Gateway(Shape shape) { }

        protected virtual void Upgrade_StartEvent(Shape shape) { }

        protected virtual void Upgrade_SequenceFlow(Shape shape) { }

        protected virtual void Upgrade_Dynamicconnector(Shape shape) { }

        protected virtual void Upgrade_Pool(Shape shape) { }

        protected virtual void Upgrade_Lane(Shape shape) { }

        protected virtual void Upgrade_MessageFlow(Shape shape) { }

        protected virtual void Upgrade_Association(Shape shape) { }

        protected virtual void Upgrade_DataAssociation(Shape shape) { }

        protected virtual void Upgrade_DataStore(Shape shape) { }

        protected virtual void Upgrade_Group(Shape shape) { }

        protected virtual void Upgrade_Annotation(Shape shape) { }

        protected virtual void Upgrade_ChoreographyTask(Shape shape) { }

        protected virtual void Upgrade_SubChoreography(Shape shape) { }

        protected virtual void Upgrade_ExpandedSubChoreography(Shape shape) { }

        protected virtual void Upgrade_ConversationLink(Shape shape) { }

        protected virtual void Upgrade_Conversation(Shape shape) { }

        protected virtual void Upgrade_SubConversation(Shape shape) { }

        protected virtual void Upgrade_Comment(Shape shape) { }

        protected virtual void Upgrade_ValidationMarker(Shape shape) { }

        protected virtual void Upgrade_Page(Shape shape) { }

        protected virtual void GeneralShapePreUpgrade(Shape shape, string masterName) { }

        protected virtual void GeneralShapePostUpgrade(Shape shape, string masterName) { }

        public virtual void ShapeInPageUpGrade(string masterName, Shape shape) { }

        public virtual void UpgradeDocument(Shape shape) { }
        #endregion

    }
}
