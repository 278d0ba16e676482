// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A set of windows (the Visio Windows interface), counted from 1: the application's drawing
// windows, or the windows anchored in a window. Add makes an anchored window (such as the
// add-in's visAnchorBarAddon panes) with a caption, type and rectangle, and raises WindowOpened.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioWindows : Windows
    {
        private readonly VisioApplication _application;
        private readonly VisioWindow _owner;
        private readonly List<VisioWindow> _items = new List<VisioWindow>();

        /// <summary>
        /// The windows anchored in <paramref name="owner"/>, or, with none, the application's.
        /// </summary>
        public VisioWindows(VisioApplication application, VisioWindow owner)
        {
            _application = application;
            _owner = owner;
        }

        public short Count
        {
            get { return (short)_items.Count; }
        }

        public Window this[short Index]
        {
            get
            {
                if (Index < 1 || Index > _items.Count)
                {
                    throw new ArgumentException("No window number " + Index + " (there are " + _items.Count + ").");
                }
                return _items[Index - 1];
            }
        }

        internal IList<VisioWindow> Items
        {
            get { return _items; }
        }

        public Window Add(object bstrCaption, object nFlags, object nType, object nLeft, object nTop, object nWidth, object nHeight, object bstrMergeID, object bstrMergeClass, object nMergePosition)
        {
            VisioDocument document = _owner != null ? _owner.HostDocument : (VisioDocument)_application.ActiveDocument;
            VisioPage page = _owner != null ? _owner.HostPage : (VisioPage)_application.ActivePage;
            short type = IsMissing(nType) ? (short)VisWinTypes.visAnchorBarAddon : Convert.ToInt16(nType, CultureInfo.InvariantCulture);
            string caption = IsMissing(bstrCaption) ? string.Empty : Convert.ToString(bstrCaption, CultureInfo.InvariantCulture);
            VisioWindow window = new VisioWindow(_application, _application.TakeWindowId(), document, page, type, caption, this);
            window.SetWindowRect(Number(nLeft), Number(nTop), Number(nWidth), Number(nHeight));
            if (!IsMissing(nFlags))
            {
                window.WindowState = Convert.ToInt32(nFlags, CultureInfo.InvariantCulture);
            }
            _items.Add(window);
            _application.OnWindowAdded(window);
            return window;
        }

        public Window get_ItemFromID(int nID)
        {
            VisioWindow window = _items.FirstOrDefault(w => w.ID == nID);
            if (window == null)
            {
                throw new ArgumentException("No window with ID " + nID + ".");
            }
            return window;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        private static int Number(object value)
        {
            return IsMissing(value) ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        private static bool IsMissing(object value)
        {
            return value == null || value is Missing;
        }
    }
}
