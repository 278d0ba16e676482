// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// What the controls of a command bar share (the Office CommandBarControl interface): caption,
// tag, tooltip, enabled and visible state, and Delete.
using Microsoft.Office.Core;

namespace VisioStandIn
{
    internal abstract class OfficeCommandBarControl : CommandBarControl
    {
        private readonly OfficeCommandBarControls _parent;

        protected OfficeCommandBarControl(OfficeCommandBarControls parent)
        {
            _parent = parent;
            Caption = string.Empty;
            Tag = string.Empty;
            TooltipText = string.Empty;
            Enabled = true;
            Visible = true;
        }

        public string Caption { get; set; }

        public bool Enabled { get; set; }

        public string Tag { get; set; }

        public string TooltipText { get; set; }

        public bool Visible { get; set; }

        /// <summary>
        /// "button" or "popup", for what the host prints.
        /// </summary>
        internal abstract string Kind { get; }

        internal OfficeCommandBarControls Parent
        {
            get { return _parent; }
        }

        public void Delete(object Temporary)
        {
            _parent.Remove(this);
        }
    }
}
