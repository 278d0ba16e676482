// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// The user at the add-in's own windows. Each window the add-in opens is printed: its title, its
// texts, and for a browser window the address it shows. The browser stand-in runs no page script,
// so --page-call <method> <argument> does what the page would: it calls that JavaScript-callable
// method of the first browser window whose page offers it (several arguments separated by '|').
// --window-type <control> <text> and --window-press <control> type into and press (click a button,
// toggle a check box) the controls of that Name, in their order, in the first window that has the
// next one (before its answer).
// --window-answer ok|cancel|yes|no closes each of the add-in's modal windows with that answer once
// it has been printed (and its page calls made), as a user would; without it a modal window waits
// for a real user.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace VisioStandIn
{
    internal sealed class AddInWindows
    {
        private readonly List<string[]> _pageCalls;
        private readonly List<UserCommand> _windowActions;
        private readonly DialogResult? _answer;
        private readonly HashSet<Form> _seen = new HashSet<Form>();
        private readonly Timer _timer = new Timer();

        public AddInWindows(List<string[]> pageCalls, string answer, List<UserCommand> windowActions = null)
        {
            _pageCalls = pageCalls;
            _windowActions = windowActions ?? new List<UserCommand>();
            if (answer != null)
            {
                _answer = (DialogResult)Enum.Parse(typeof(DialogResult), answer, true);
            }
            _timer.Interval = 100;
            _timer.Tick += (sender, e) => Look();
        }

        public void Start()
        {
            _timer.Start();
        }

        private void Look()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!form.Visible || _seen.Contains(form) || form.GetType().Assembly == typeof(AddInWindows).Assembly)
                {
                    continue;
                }
                _seen.Add(form);
                object browser = FindBrowser(form);
                string address = browser != null ? browser.GetType().GetProperty("StartUrl").GetValue(browser, null) as string : null;
                HostOutput.Line("add-in window: " + form.GetType().Name + " '" + form.Text + "'" + (address != null ? " at " + address : ""));
                foreach (string text in Texts(form))
                {
                    HostOutput.Line("  " + text);
                }
                // Acted on after this tick: what the page or the user does may open the next window.
                form.BeginInvoke((Action)(() => Act(form, browser)));
            }
        }

        private void Act(Form form, object browser)
        {
            if (browser != null)
            {
                CallFromPage(browser);
            }
            UseControls(form);
            if (form.Modal && _answer.HasValue && !form.IsDisposed && form.Visible)
            {
                HostOutput.Line("add-in window '" + form.Text + "' closed: " + _answer.Value);
                form.DialogResult = _answer.Value;
                form.Close();
            }
        }

        private void UseControls(Form form)
        {
            while (_windowActions.Count > 0 && !form.IsDisposed && form.Visible)
            {
                UserCommand action = _windowActions[0];
                Control control = form.Controls.Find(action.Arguments[0], true).FirstOrDefault();
                if (control == null)
                {
                    return;
                }
                _windowActions.RemoveAt(0);
                if (action.Name == "--window-type")
                {
                    HostOutput.Line("typed into " + action.Arguments[0] + ": " + action.Arguments[1]);
                    control.Text = action.Arguments[1];
                }
                else
                {
                    HostOutput.Line("pressed " + action.Arguments[0]);
                    if (control is IButtonControl)
                    {
                        ((IButtonControl)control).PerformClick();
                    }
                    else
                    {
                        ((CheckBox)control).Checked = !((CheckBox)control).Checked;
                    }
                }
            }
        }

        private void CallFromPage(object browser)
        {
            object page = browser.GetType().GetProperty("ObjectForScripting").GetValue(browser, null);
            foreach (string[] call in _pageCalls.ToList())
            {
                if (page == null || page.GetType().GetMethod(call[0]) == null)
                {
                    continue;
                }
                _pageCalls.Remove(call);
                HostOutput.Line("page calls " + call[0] + "(" + call[1] + ")");
                // A member without parameters gets none; one with several gets the argument split at '|'.
                int count = page.GetType().GetMethod(call[0]).GetParameters().Length;
                object[] arguments = count == 1 ? new object[] { call[1] } : call[1].Split(new[] { '|' }, count == 0 ? 1 : count).Take(count).ToArray<object>();
                object result = browser.GetType().GetMethod("CallFromPage").Invoke(browser, new object[] { call[0], arguments });
                if (result != null)
                {
                    HostOutput.Line("page call " + call[0] + " returned " + result);
                }
            }
        }

        private static object FindBrowser(Control control)
        {
            for (Type type = control.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField("browser", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null && field.GetValue(control) != null && field.GetValue(control).GetType().GetProperty("StartUrl") != null)
                {
                    return field.GetValue(control);
                }
            }
            return null;
        }

        private static IEnumerable<string> Texts(Control control)
        {
            foreach (Control child in control.Controls)
            {
                if ((child is Label || child is TextBox) && !string.IsNullOrWhiteSpace(child.Text))
                {
                    yield return child.Text.Replace(Environment.NewLine, " ");
                }
                foreach (string text in Texts(child))
                {
                    yield return text;
                }
            }
        }
    }
}
