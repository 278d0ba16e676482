// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// The controls of a command bar or menu (the Office CommandBarControls interface), counted from 1
// and found by index or by caption (then, as a stand-in's leniency, by tag). Add makes buttons
// (msoControlButton 1, the default) and menus (msoControlPopup 10).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Core;

namespace VisioStandIn
{
    internal sealed class OfficeCommandBarControls : CommandBarControls
    {
        private const int ButtonType = 1;
        private const int PopupType = 10;

        private readonly object _owner;
        private readonly List<OfficeCommandBarControl> _items = new List<OfficeCommandBarControl>();

        /// <summary>
        /// The controls of <paramref name="owner"/>, an OfficeCommandBar or OfficeCommandBarPopup.
        /// </summary>
        public OfficeCommandBarControls(object owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public CommandBarControl this[object Index]
        {
            get
            {
                OfficeCommandBarControl control = Find(Index);
                if (control == null)
                {
                    throw new ArgumentException("No control " + Index + " on " + OwnerName + ".");
                }
                return control;
            }
        }

        internal IList<OfficeCommandBarControl> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// True where a user could reach these controls: the bar is visible, and each menu on the
        /// way is visible and enabled.
        /// </summary>
        internal bool IsShown
        {
            get
            {
                OfficeCommandBar bar = _owner as OfficeCommandBar;
                if (bar != null)
                {
                    return bar.Visible;
                }
                OfficeCommandBarPopup popup = (OfficeCommandBarPopup)_owner;
                return popup.Visible && popup.Enabled && popup.Parent.IsShown;
            }
        }

        private string OwnerName
        {
            get
            {
                OfficeCommandBar bar = _owner as OfficeCommandBar;
                return bar != null ? "bar " + bar.Name : "menu " + ((OfficeCommandBarPopup)_owner).Caption;
            }
        }

        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            int type = IsMissing(Type) ? ButtonType : Convert.ToInt32(Type, CultureInfo.InvariantCulture);
            OfficeCommandBarControl control;
            if (type == ButtonType)
            {
                control = new OfficeCommandBarButton(this, IsMissing(Parameter) ? null : Convert.ToString(Parameter, CultureInfo.InvariantCulture));
            }
            else if (type == PopupType)
            {
                control = new OfficeCommandBarPopup(this);
            }
            else
            {
                throw new NotSupportedException("The stand-in's command bars hold buttons (1) and menus (10), not controls of type " + type + ".");
            }
            int before = IsMissing(Before) ? 0 : Convert.ToInt32(Before, CultureInfo.InvariantCulture);
            if (before >= 1 && before <= _items.Count)
            {
                _items.Insert(before - 1, control);
            }
            else
            {
                _items.Add(control);
            }
            return control;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        internal OfficeCommandBarControl Find(object index)
        {
            string name = index as string;
            if (name != null)
            {
                return _items.FirstOrDefault(c => string.Equals(StripAccelerator(c.Caption), StripAccelerator(name), StringComparison.OrdinalIgnoreCase))
                    ?? _items.FirstOrDefault(c => string.Equals(c.Tag, name, StringComparison.OrdinalIgnoreCase));
            }
            int number = Convert.ToInt32(index, CultureInfo.InvariantCulture);
            return number >= 1 && number <= _items.Count ? _items[number - 1] : null;
        }

        internal void Remove(OfficeCommandBarControl control)
        {
            _items.Remove(control);
        }

        private static string StripAccelerator(string caption)
        {
            return (caption ?? string.Empty).Replace("&", string.Empty);
        }

        private static bool IsMissing(object value)
        {
            return value == null || value is Missing;
        }
    }
}
