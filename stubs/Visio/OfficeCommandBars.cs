// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// The application's command bars (the Office CommandBars interface), found by index (from 1) or
// name. Visio's ribbon stands there as the bar RibbonRoot; the add-in adds its own bars. A button
// is found for the user by its path "Bar/Caption[/Caption...]".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Core;

namespace VisioStandIn
{
    internal sealed class OfficeCommandBars : CommandBars
    {
        private readonly List<OfficeCommandBar> _items = new List<OfficeCommandBar>();

        public OfficeCommandBars()
        {
            OfficeCommandBar ribbon = new OfficeCommandBar("RibbonRoot", MsoBarPosition.msoBarTop);
            ribbon.Height = 147;
            ribbon.Visible = true;
            _items.Add(ribbon);
        }

        public CommandBar this[object Index]
        {
            get
            {
                OfficeCommandBar bar = Find(Index);
                if (bar == null)
                {
                    throw new ArgumentException("No command bar " + Index + ".");
                }
                return bar;
            }
        }

        /// <summary>
        /// MenuBar and Temporary are ignored in this stub: in Office, MenuBar set to true makes the
        /// new bar replace the active menu bar, while here every added bar is an ordinary one.
        /// </summary>
        public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
        {
            string name = Name == null || Name is Missing ? "Custom " + _items.Count.ToString(CultureInfo.InvariantCulture) : Convert.ToString(Name, CultureInfo.InvariantCulture);
            if (Find(name) != null)
            {
                throw new ArgumentException("A command bar named " + name + " exists already.");
            }
            MsoBarPosition position = Position == null || Position is Missing ? MsoBarPosition.msoBarFloating : (MsoBarPosition)Convert.ToInt32(Position, CultureInfo.InvariantCulture);
            OfficeCommandBar bar = new OfficeCommandBar(name, position);
            _items.Add(bar);
            HostOutput.Line("command bar " + name + " added");
            return bar;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        /// <summary>
        /// The control at "Bar/Caption[/Caption...]" (captions or tags), or null.
        /// </summary>
        internal OfficeCommandBarControl FindControl(string path)
        {
            string[] parts = path.Split('/');
            OfficeCommandBar bar = parts.Length < 2 ? null : Find(parts[0]);
            if (bar == null)
            {
                return null;
            }
            OfficeCommandBarControls controls = bar.HostControls;
            OfficeCommandBarControl control = null;
            for (int i = 1; i < parts.Length && controls != null; i++)
            {
                control = controls.Find(parts[i]);
                OfficeCommandBarPopup popup = control as OfficeCommandBarPopup;
                controls = popup != null ? popup.HostControls : null;
                if (control == null || (controls == null && i < parts.Length - 1))
                {
                    return null;
                }
            }
            return control;
        }

        /// <summary>
        /// One line for each bar and control, with its state.
        /// </summary>
        internal IEnumerable<string> Describe()
        {
            foreach (OfficeCommandBar bar in _items)
            {
                yield return "bar " + bar.Name + (bar.Visible ? string.Empty : " (hidden)");
                foreach (string line in Describe(bar.HostControls, "  "))
                {
                    yield return line;
                }
            }
        }

        private static IEnumerable<string> Describe(OfficeCommandBarControls controls, string indent)
        {
            foreach (OfficeCommandBarControl control in controls.Items)
            {
                OfficeCommandBarButton button = control as OfficeCommandBarButton;
                yield return indent + control.Kind + " \"" + control.Caption + "\""
                    + (control.Tag.Length > 0 ? " tag=" + control.Tag : string.Empty)
                    + (control.Enabled ? string.Empty : " disabled")
                    + (control.Visible ? string.Empty : " hidden")
                    + (button != null && button.State != MsoButtonState.msoButtonUp ? " state=" + button.State : string.Empty);
                OfficeCommandBarPopup popup = control as OfficeCommandBarPopup;
                if (popup != null)
                {
                    foreach (string line in Describe(popup.HostControls, indent + "  "))
                    {
                        yield return line;
                    }
                }
            }
        }

        private OfficeCommandBar Find(object index)
        {
            string name = index as string;
            if (name != null)
            {
                return _items.FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase));
            }
            int number = Convert.ToInt32(index, CultureInfo.InvariantCulture);
            return number >= 1 && number <= _items.Count ? _items[number - 1] : null;
        }
    }
}
