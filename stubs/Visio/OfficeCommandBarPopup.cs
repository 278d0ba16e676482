// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A command-bar menu (the Office CommandBarPopup interface): a control with controls of its own.
using Microsoft.Office.Core;

namespace VisioStandIn
{
    internal sealed class OfficeCommandBarPopup : OfficeCommandBarControl, CommandBarPopup
    {
        private readonly OfficeCommandBarControls _controls;

        public OfficeCommandBarPopup(OfficeCommandBarControls parent)
            : base(parent)
        {
            _controls = new OfficeCommandBarControls(this);
        }

        public bool BeginGroup { get; set; }

        public CommandBarControls Controls
        {
            get { return _controls; }
        }

        internal OfficeCommandBarControls HostControls
        {
            get { return _controls; }
        }

        internal override string Kind
        {
            get { return "popup"; }
        }
    }
}
