// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A command-bar button (the Office CommandBarButton interface). The user's click (Press) raises
// Click, unless the button is disabled or hidden, as a greyed-out or hidden button cannot be
// clicked.
using System;
using Microsoft.Office.Core;

namespace VisioStandIn
{
    internal sealed class OfficeCommandBarButton : OfficeCommandBarControl, CommandBarButton
    {
        public OfficeCommandBarButton(OfficeCommandBarControls parent, string parameter)
            : base(parent)
        {
            Parameter = parameter ?? string.Empty;
        }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        public string Parameter { get; set; }

        public MsoButtonState State { get; set; }

        internal override string Kind
        {
            get { return "button"; }
        }

        /// <summary>
        /// Clicks the button as the user would; false where it cannot be clicked.
        /// </summary>
        internal bool Press()
        {
            if (!Enabled || !Visible || !Parent.IsShown)
            {
                HostOutput.Line("button " + Caption + " cannot be clicked: it is " + (Enabled ? "hidden" : "disabled"));
                return false;
            }
            Delegate[] handlers = Click == null ? new Delegate[0] : Click.GetInvocationList();
            HostOutput.Line("click " + Caption + " (" + handlers.Length + (handlers.Length == 1 ? " handler)" : " handlers)"));
            bool cancelDefault = false;
            foreach (_CommandBarButtonEvents_ClickEventHandler handler in handlers)
            {
                try
                {
                    handler(this, ref cancelDefault);
                }
                catch (Exception error)
                {
                    HostOutput.AddInError("Click handler of " + Caption, error);
                }
            }
            return true;
        }
    }
}
