// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// The ribbon as the add-in's onLoad callback gets it (the Office IRibbonUI interface). Nothing is
// drawn: Invalidate and ActivateTabQ are reported, and the host asks the callbacks again only
// when the user presses or queries a control.
using Microsoft.Office.Core;

namespace VisioStandIn
{
    internal sealed class RibbonUI : IRibbonUI
    {
        public int Invalidations { get; private set; }

        public void Invalidate()
        {
            Invalidations++;
            HostOutput.Line("ribbon invalidated");
        }

        public void ActivateTabQ(string ControlID, string Namespace)
        {
            HostOutput.Line("ribbon tab " + ControlID + " (" + Namespace + ") activated");
        }
    }
}
