// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A command bar (the Office CommandBar interface) and its controls.
using Microsoft.Office.Core;

namespace VisioStandIn
{
    internal sealed class OfficeCommandBar : CommandBar
    {
        private readonly string _name;
        private readonly OfficeCommandBarControls _controls;

        public OfficeCommandBar(string name, MsoBarPosition position)
        {
            _name = name;
            _controls = new OfficeCommandBarControls(this);
            Position = position;
            Height = 26;
        }

        public CommandBarControls Controls
        {
            get { return _controls; }
        }

        public int Height { get; set; }

        public MsoBarPosition Position { get; set; }

        public int Top { get; set; }

        public bool Visible { get; set; }

        internal string Name
        {
            get { return _name; }
        }

        internal OfficeCommandBarControls HostControls
        {
            get { return _controls; }
        }
    }
}
