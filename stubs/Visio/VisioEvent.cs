// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// One entry of an EventList (the Visio Event interface): an event code and whether it is raised.
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioEvent : Event
    {
        private readonly short _event;

        public VisioEvent(short eventCode)
        {
            _event = eventCode;
            Enabled = -1;
        }

        public short Enabled { get; set; }

        public short Event
        {
            get { return _event; }
        }
    }
}
