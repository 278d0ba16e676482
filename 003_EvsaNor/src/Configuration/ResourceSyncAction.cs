/*
 * Runs the binding inherited from BindingDefinition for one Visio shape. When the shape's document
 * has an editor window open, it also keeps that window's resource list in step with the binding.
 * It takes the list GatherShapeData returns before and after the base binding, removes each entry
 * that disappeared and adds each entry that appeared.
 */
using System.Collections.Generic;
using System.Linq;
using App.Text;
using ZenvoNia.API;
using ZenvoNia.Models;
using EvsaNor.Actions;
using EvsaNor.Forms;

namespace Configuration
{
    internal class ResourceSyncAction : BindingDefinition
    {
        private Product _product;

        public ResourceSyncAction(CommonGARLATORServiceClient client, Microsoft.Office.Interop.Visio.Shape shape, Product product) : base(client, shape)
        {
            this._product = product;
        }
        #region getters
        protected override string GetPropertyName()
        {
            return StringDecoder.TU();
        }
        protected override List<string> GetPossiblePropertyNames()
        {
            return new List<string> { StringDecoder.TU() };
        }
        public override string GetDialogTitle()
        {
            return StringDecoder.uZ();// string resource
        }
        public override string GetDialogText()
        {
            return StringDecoder.uz();// string resource
        }
        protected override string GetDocumentPropertyName()
        {
            return StringDecoder.ic();
        }
        #endregion

        protected override void InternalRun()
        {
            // Without an open window there is nothing to update, so the else branch only runs the
            // base binding.
            if (PafEditorWindow.HasPafWindow(Shape.Document))
            {
                // This list must be read before base.InternalRun, because the binding changes what
                // GatherShapeData returns.
                List<string> dataDistributionSeton = GatherShapeData();
                //do the binding.
                base.InternalRun();
                //do the binding, then re-gather the info and update the PafEditorWindow with new information.

                List<string> dataDistributionSetNew = GatherShapeData();
                string fileName = StringDecoder.Ed();
                PafEditorWindow pafWindow = PafEditorWindow.GetWindow(Shape.Document, fileName);

                //removed = In Setones that are no longer in New Set.
                foreach (string dd in dataDistributionSeton.Except(dataDistributionSetNew))
                {
                    // Except yields distinct values, so each entry is handled at most once; for
                    // example, before {A,B} and after {B,C} removes A and adds C.
                    pafWindow.RemoveResource(dd);
                }

                //added = In New Set that are no in Setones.
                foreach (string dd in dataDistributionSetNew.Except(dataDistributionSeton))
                {
                    pafWindow.AddResource(dd);
                }
            }
            else
            {
                base.InternalRun();
            }
        }
    }
}
