/*
 * The base for version upgrade steps applied to shapes by master name. UpgradeToThisVersion turns
 * the master name into an "Upgrade_" method name and invokes the matching non-public hook by
 * reflection. It then runs the general pre-hook and triggers the cells that subclasses listed in
 * NeedToTrigger on every top-level shape of every page. Finally it runs the post-hook and stamps
 * the target version into the shape. Subclasses override only the per-master hooks they need; the
 * hooks defined here are empty.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using EvsaNor.API;
using EvsaNor.Models;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Upgrade 
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Reflection.Obfuscation(Exclude = true)]
    public abstract class UpgradeToVersionBase
    {
        private List<CellAddress> _needToTrigger = null;
        protected NewStencils NewStencils;
        /// <summary>
        /// Derived from the concrete type name: every "V" is removed and each "_" becomes ".", so a
        /// subclass named V3_2 reports version 3.2. A name that does not reduce to a version string
        /// makes the Version constructor throw.
        /// </summary>
        public Version ToVersionId
        {
            get { return new Version(GetType().Name.Replace("V", "").Replace("_", ".")); }
        }

        /// <summary>
        /// Created lazily on first access. Subclasses add cell addresses during their hooks, and
        /// nothing here clears the list, so entries persist across calls on the same instance.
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
            NewStencils = newStencils;
            // Example: "Dynamic connector" becomes "Upgrade_Dynamicconnector". Only spaces and
            // parentheses are removed, so other characters stay in the method name.
            string methodName = "Upgrade" + "_" + masterName.Replace(" ", "").Replace("(", "").Replace(")", "");
            // Instance with NonPublic finds the protected hooks and their overrides; public
            // methods are not searched.
            MethodInfo m = this.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic);
            if (m == null)
            {
                // With no matching hook, the whole upgrade is skipped, including the general
                // hooks, the cell triggers and the version stamp.
                return;
            }
            m.Invoke(this, new object[] { shape });
            // The pre-hook runs after the master-specific hook but before the cell triggers.
            GeneralShapePreUpgrade(shape, masterName);
            foreach (Page page in shape.Document.Pages)
            {
                foreach (Shape s in page.Shapes)
                {
                    foreach (CellAddress ck in NeedToTrigger)
                    {
                        if (s.Ext_IfCellExist(ck.CellName))
                        {
                            Cell c = s.Ext_GetCell(ck.CellName);
                            // The named cell supplies the section and row, and the address
                            // supplies the column, so another cell in the same row can be
                            // triggered.
                            s.CellsSRC[c.Section, c.Row, (Int16)ck.Column].Trigger();
                        }
                    }
                }
            }
            GeneralShapePostUpgrade(shape, masterName);
            UpgradeStencilVersion(shape, masterName);
        }
        private void UpgradeStencilVersion(Shape shape, string masterName)
        {
            // Because && binds tighter than ||, the page sheet of the containing page and any
            // shape upgraded as "Page" are left unstamped.
            if (shape.ContainingPage != null && shape.ContainingPage.PageSheet == shape || masterName == "Page")
            {
                return;
            }
            Cell isUserDefined = shape.Ext_GetCell("FillForegndTrans");
            // Writes the version as a quoted string formula; version 3.2 becomes the formula
            // "3.2", quotes included.
            isUserDefined.Formula = "\"" + this.ToVersionId.ToString() + "\"";
        }

        protected virtual void Upgrade_Task(Shape shape)
        {
        }
        protected virtual void Upgrade_DataObject(Shape shape)
        {
        }
        protected virtual void Upgrade_IntermediateEvent(Shape shape)
        {

        }
        protected virtual void Upgrade_EndEvent(Shape shape)
        {

        }
        protected virtual void Upgrade_SubProcess(Shape shape)
        {

        }
        protected virtual void Upgrade_ExpandedSubProcess(Shape shape)
        {
        }
        protected virtual void Upgrade_Gateway(Shape shape)
        {

        }
        protected virtual void Upgrade_StartEvent(Shape shape)
        {

        }

        protected virtual void Upgrade_SequenceFlow(Shape shape)
        {

        }
        protected virtual void Upgrade_Dynamicconnector(Shape shape)
        {
        }
        protected virtual void Upgrade_Pool(Shape shape)
        {

        }
        protected virtual void Upgrade_Lane(Shape shape)
        {

        }
        protected virtual void Upgrade_MessageFlow(Shape shape)
        {

        }
        protected virtual void Upgrade_Association(Shape shape)
        {

        }
        protected virtual void Upgrade_DataAssociation(Shape shape)
        {
        }
        protected virtual void Upgrade_DataStore(Shape shape)
        {

        }
        protected virtual void Upgrade_Group(Shape shape)
        {

        }
        protected virtual void Upgrade_Annotation(Shape shape)
        {

        }
        protected virtual void Upgrade_ChoreographyTask(Shape shape)
        {
        }
        protected virtual void Upgrade_SubChoreography(Shape shape)
        {
        }
        protected virtual void Upgrade_ExpandedSubChoreography(Shape shape)
        {
        }
        protected virtual void Upgrade_ConversationLink(Shape shape)
        {
        }
        protected virtual void Upgrade_Conversation(Shape shape)
        {
        }
        protected virtual void Upgrade_SubConversation(Shape shape)
        {
        }
        protected virtual void Upgrade_Comment(Shape shape)
        {
        }
        protected virtual void Upgrade_ValidationMarker(Shape shape)
        {
        }
        protected virtual void Upgrade_Page(Shape shape)
        {
        }

        protected virtual void GeneralShapePreUpgrade(Shape shape, string masterName)
        {
        }
        protected virtual void GeneralShapePostUpgrade(Shape shape, string masterName)
        {
        }

        public virtual void ShapeInPageUpGrade(string masterName, Shape shape)
        {
        }

        public virtual void UpgradeDocument(Shape shape)
        {
        }

    }
}
