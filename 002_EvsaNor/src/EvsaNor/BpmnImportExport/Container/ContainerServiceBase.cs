/*
 * Collects the child shapes of choreography shapes for export and wraps each as a
 * VisioShapeExportWrapper tied to this container service. A child qualifies by a "Start_C" or
 * "Start_M" name prefix whose number does not exceed the parent's Participants or TaskLabel cell
 * formula. Qualifying children are relabeled as "Task" before they are wrapped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using EvsaNor.BpmnImportExport.BpmnImportExport;
using EvsaNor.Models;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.BpmnImportExport.Container
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Reflection.Obfuscation(Exclude = true)]
    public abstract class ContainerServiceBase
    {
        private List<ShapeCached> GetChoreographyChilds(ShapeCached visioShape)
        {
            List<ShapeCached> choreographyShapeContainer = new List<ShapeCached>();

            // A shape whose master is not one of the three choreography masters yields an empty
            // list; a shape without a master falls through and is scanned.
            if (visioShape.HasMaster && visioShape.MasterName != "Choreography Task" && visioShape.MasterName != "Sub-Choreography" && visioShape.MasterName != "Expanded Sub-Choreography")
            {
                return choreographyShapeContainer;
            }

            foreach (ShapeCached s in visioShape.ChildShapes)
            {
                if (s.OriginalShape.Name.StartsWith("Start_"))
                {
                    if (s.OriginalShape.Name.Replace("Start_", "").StartsWith("C"))
                    {
                        // Example: with a Participants formula of "3", a child named "Start_C2"
                        // gives 2 <= 3 and is kept, while "Start_C4" is skipped. A non-numeric
                        // suffix or formula makes Convert.ToInt16 throw.
                        if (Convert.ToInt16(s.OriginalShape.Name.Replace("Start_C", "")) <= Convert.ToInt16(visioShape.OriginalShape.Ext_GetCellFormulaU("Participants")))
                        {
                            choreographyShapeContainer.Add(s);
                        }
                    }
                    else if (s.OriginalShape.Name.Replace("Start_", "").StartsWith("M") && Convert.ToInt16(s.OriginalShape.Name.Replace("Start_M", "")) <= Convert.ToInt16(visioShape.OriginalShape.Ext_GetCellFormulaU("TaskLabel")))
                    {
                        choreographyShapeContainer.Add(s);
                    }
                }
            }

            // Each kept child's cached MasterName becomes "Task" before it is wrapped; the
            // parent's own master name is left as it is.
            choreographyShapeContainer.ForEach(p => p.MasterName = "Task");

            return choreographyShapeContainer;
        }

        protected void AddChoreographyChilds(string pageName, ShapeCached visioShape, List<VisioShapeExportWrapper> wrapperList)
        {
            List<ShapeCached> childShapes = GetChoreographyChilds(visioShape);

            foreach (ShapeCached visioShapes in childShapes)
            {
                VisioShapeExportWrapper wrapper = new VisioShapeExportWrapper(pageName, visioShapes, (IContainerService)this);
                wrapperList.Add(wrapper);
            }
        }
    }
}
