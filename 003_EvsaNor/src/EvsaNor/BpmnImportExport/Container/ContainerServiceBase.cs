/*
 * Finds the participant-band child shapes of a choreography shape and wraps each one for export.
 * GetChoreographyChilds keeps the children whose names match the parent's participant and message
 * counts, and relabels them. AddChoreographyChilds appends a VisioShapeExportWrapper for each kept
 * child to the caller's list. Because it casts this to IContainerService, a subclass must
 * implement that interface or the cast throws.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using EvsaNor.Models;
using log4net;
using System.Reflection;
using Microsoft.Office.Interop.Visio;
using System.ComponentModel;
using Application = Microsoft.Office.Interop.Visio.Application;
using EvsaNor.Utils;

namespace EvsaNor.BpmnImportExport.Container
{
    [Obfuscation(Exclude = true)]
    public abstract class ContainerServiceBase
    {
        private List<ShapeCached> GetChoreographyChilds(ShapeCached visioShape)
        {
            var childList = new List<ShapeCached>();

            // A shape whose master is not one of the three choreography masters yields an empty
            // list. A shape with no master still goes on to the child scan.
            if (visioShape.HasMaster && visioShape.MasterName != "Choreography" && visioShape.MasterName != "Sub-Choreography" && visioShape.MasterName != "Choreography Task")
            {
                return childList;
            }

            foreach (ShapeCached childShape in visioShape.ChildShapes)
            {
                if (childShape.OriginalShape.Name.StartsWith("Participant-"))
                {
                    if (childShape.OriginalShape.Name.Replace("Participant-", "").StartsWith("Label"))
                    {
                        // Example: "Participant-Label-2" becomes "2" after both Replace calls, and
                        // it is kept when the parent's User.numParticipants formula reads 3, since
                        // 2 <= 3. Convert.ToInt16 throws a FormatException if either text is not
                        // numeric.
                        if (Convert.ToInt16(childShape.OriginalShape.Name.Replace("Participant-", "").Replace("Label-", "")) <= Convert.ToInt16(visioShape.OriginalShape.Ext_GetCellFormulaU("User.numParticipants")))
                            childList.Add(childShape);
                    }
                    else if (childShape.OriginalShape.Name.Replace("Participant-", "").StartsWith("Text") && Convert.ToInt16(childShape.OriginalShape.Name.Replace("Participant-", "").Replace("Text-", "")) <= Convert.ToInt16(visioShape.OriginalShape.Ext_GetCellFormulaU("User.numMessages")))
                    {
                        // Children named "Participant-Text-N" are compared the same way, but
                        // against User.numMessages.
                        childList.Add(childShape);
                    }
                }
            }
            // The cached MasterName of each kept child is overwritten, so later export code treats
            // it as a participant band.
            childList.ForEach(p => p.MasterName = "Choreography Participant Band");
            return childList;
        }

        protected void AddChoreographyChilds(string pageName, ShapeCached visioShape, List<BpmnImportExport.VisioShapeExportWrapper> wrapperList)
        {
            List<ShapeCached> childList = GetChoreographyChilds(visioShape);
            foreach(ShapeCached childShape in childList)
            {
                BpmnImportExport.VisioShapeExportWrapper wrapper = new BpmnImportExport.VisioShapeExportWrapper(pageName, childShape, (IContainerService)this);
                wrapperList.Add(wrapper);
            }
        }
    }
}
