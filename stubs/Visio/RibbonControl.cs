// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// The control that a ribbon callback is handed (the Office IRibbonControl interface): the id and
// tag of the pressed or queried control.
using Microsoft.Office.Core;

namespace VisioStandIn
{
    internal sealed class RibbonControl : IRibbonControl
    {
        private readonly string _id;
        private readonly string _tag;

        public RibbonControl(string id, string tag)
        {
            _id = id ?? string.Empty;
            _tag = tag ?? string.Empty;
        }

        public string Id
        {
            get { return _id; }
        }

        public string Tag
        {
            get { return _tag; }
        }
    }
}
