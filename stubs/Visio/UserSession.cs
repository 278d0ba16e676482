// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// Does what the user asks on the command line, one request after the other, as a user would in
// Visio's window; after each one the host goes idle (queued marker events are raised, WinForms
// messages handled). A request that fails is reported and the next one still runs.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace VisioStandIn
{
    internal sealed class UserSession
    {
        private readonly VisioApplication _application;
        private readonly AddInHost _addIn;
        private bool _messagesWork = true;

        public UserSession(VisioApplication application, AddInHost addIn)
        {
            _application = application;
            _addIn = addIn;
        }

        /// <summary>
        /// How many requests failed.
        /// </summary>
        public int Failures { get; private set; }

        public void Run(UserCommand command)
        {
            HostOutput.Line("> " + command);
            try
            {
                Do(command);
            }
            catch (Exception error)
            {
                Failures++;
                HostOutput.Line("error: " + command.Name + ": " + error.Message);
            }
            Idle();
        }

        /// <summary>
        /// Raises the queued marker events and handles the pending window messages.
        /// </summary>
        public void Idle()
        {
            _application.ProcessMarkers();
            if (_messagesWork)
            {
                try
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                catch (Exception error)
                {
                    _messagesWork = false;
                    HostOutput.Line("no window messages (" + error.GetBaseException().Message + ")");
                }
            }
            _application.ProcessMarkers();
        }

        private void Do(UserCommand command)
        {
            string[] a = command.Arguments;
            switch (command.Name)
            {
                case "--new":
                    _application.Documents.Add(a.Length > 0 ? a[0] : string.Empty);
                    break;
                case "--open":
                    _application.Documents.Open(a[0]);
                    break;
                case "--save":
                    if (a.Length > 0)
                    {
                        ActiveDocument.SaveAs(a[0]);
                    }
                    else
                    {
                        ActiveDocument.Save();
                    }
                    break;
                case "--close":
                    _application.CloseDocument(ActiveDocument, true);
                    break;
                case "--add-page":
                    Window.Page = ActiveDocument.Pages.Add();
                    break;
                case "--page":
                    Window.Page = PageArgument(a[0]);
                    break;
                case "--delete-page":
                    _application.DeletePage(PageArgument(a[0]));
                    break;
                case "--drop":
                    Drop(a[0], command.Number(1), command.Number(2));
                    break;
                case "--glue":
                    Glue(Shape(a[0]), Shape(a[1]), Shape(a[2]));
                    break;
                case "--text":
                    Shape(a[0]).Text = a[1];
                    HostOutput.Line("text of " + Shape(a[0]).Name + ": " + a[1]);
                    break;
                case "--cell":
                    Sheet(a[0]).Sheet.Find(a[1], true).FormulaForceU = a[2];
                    HostOutput.Line("cell " + a[1] + " of " + Sheet(a[0]).Name + " = " + a[2]);
                    break;
                case "--select":
                    Window.Selection = new VisioSelection(Window, a[0].Split(',').Select(s => Shape(s.Trim())));
                    break;
                case "--deselect":
                    Window.DeselectAll();
                    break;
                case "--click":
                    Click(command.Number(0), command.Number(1));
                    break;
                case "--delete":
                    Shape(a[0]).Delete();
                    break;
                case "--dblclick":
                    Trigger(Shape(a[0]), "EventDblClick", "double-click");
                    break;
                case "--action":
                    Action(Shape(a[0]), a[1]);
                    break;
                case "--marker":
                    _application.QueueMarkerEvent(a[0]);
                    break;
                case "--ribbon":
                    RequireAddIn();
                    _addIn.PressRibbon(a[0]);
                    break;
                case "--ribbon-call":
                    RequireAddIn();
                    _addIn.CallRibbon(a[0], a[1], a[2], a.Length > 3 ? bool.Parse(a[3]) : (bool?)null);
                    break;
                case "--button":
                    OfficeCommandBarButton button = _application.HostCommandBars.FindControl(a[0]) as OfficeCommandBarButton;
                    if (button == null)
                    {
                        throw new ArgumentException("No command-bar button " + a[0] + " (--bars lists them).");
                    }
                    button.Press();
                    break;
                case "--bars":
                    foreach (string line in _application.HostCommandBars.Describe())
                    {
                        HostOutput.Line(line);
                    }
                    break;
                case "--print":
                    foreach (string line in DrawingPrinter.Describe(Window))
                    {
                        HostOutput.Line(line);
                    }
                    break;
                case "--export":
                    Window.HostPage.Export(a[0]);
                    break;
                case "--wait":
                    Wait(command.Number(0));
                    break;
                case "--auto-answer":
                    if (!HostPrompt.IsAnswer(a[0]))
                    {
                        throw new ArgumentException("An answer is yes, no, ok or cancel.");
                    }
                    _application.Prompt.AutoAnswer = a[0];
                    break;
                default:
                    break;
            }
        }

        private VisioWindow Window
        {
            get
            {
                VisioWindow window = _application.HostActiveWindow;
                if (window == null)
                {
                    throw new InvalidOperationException("No drawing is open (--new or --open first).");
                }
                return window;
            }
        }

        private VisioDocument ActiveDocument
        {
            get { return Window.HostDocument; }
        }

        private VisioPage PageArgument(string nameOrNumber)
        {
            int number;
            object index = int.TryParse(nameOrNumber, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? (object)number : nameOrNumber;
            return (VisioPage)ActiveDocument.Pages[index];
        }

        private VisioShape Shape(string nameOrId)
        {
            VisioShape shape = Window.HostPage.FindShape(nameOrId);
            if (shape == null)
            {
                throw new ArgumentException("No shape " + nameOrId + " on page " + Window.HostPage.Name + ".");
            }
            return shape;
        }

        private VisioShape Sheet(string nameOrId)
        {
            if (string.Equals(nameOrId, "ThePage", StringComparison.OrdinalIgnoreCase))
            {
                return Window.HostPage.HostPageSheet;
            }
            if (string.Equals(nameOrId, "TheDoc", StringComparison.OrdinalIgnoreCase))
            {
                return ActiveDocument.HostDocumentSheet;
            }
            return Shape(nameOrId);
        }

        private void Drop(string masterName, double x, double y)
        {
            VisioMaster master = ActiveDocument.HostMasters.Find(masterName)
                ?? _application.HostDocuments.Items.Where(d => d.IsStencil).Select(d => d.HostMasters.Find(masterName)).FirstOrDefault(m => m != null);
            if (master == null)
            {
                throw new ArgumentException("No master " + masterName + " in " + ActiveDocument.Name + " or an open stencil.");
            }
            VisioShape shape = (VisioShape)Window.HostPage.Drop(master, x, y);
            HostOutput.Line("dropped " + master.NameU + " as " + shape.Name + " (ID " + shape.ID + ") at " + x.ToString(CultureInfo.InvariantCulture) + ", " + y.ToString(CultureInfo.InvariantCulture));
            Window.Selection = new VisioSelection(Window, new[] { shape });
        }

        /// <summary>
        /// A left click: MouseUp, and unless a handler cancels it, the shape under the point is
        /// selected (or none).
        /// </summary>
        private void Click(double x, double y)
        {
            VisioWindow window = Window;
            // A click here raises only MouseUp (button 1, no keys) before choosing the selection;
            // in Visio a real click raises MouseDown first, so a handler that waits for MouseDown
            // never runs.
            if (_application.RaiseMouseUp(1, 0, x, y))
            {
                HostOutput.Line("click at " + FormulaValue.FormatNumber(x) + ", " + FormulaValue.FormatNumber(y) + " handled by the add-in");
                return;
            }
            VisioShape shape = window.HostPage.ShapeAt(x, y);
            window.Selection = new VisioSelection(window, shape == null ? new VisioShape[0] : new[] { shape });
        }

        private static void Glue(VisioShape connector, VisioShape from, VisioShape to)
        {
            if (connector.Kind != SheetKind.Shape1D)
            {
                throw new ArgumentException(connector.Name + " is no 1-D shape.");
            }
            // Glue here is only these four formulas, which put each end on the other shape's pin
            // (PAR(PNT(...)) gives the same formula to the X and Y cell); Visio's glue joins the
            // end to a connection point or the shape's outline instead.
            connector.Sheet.Get("BeginX").FormulaForceU = "PAR(PNT('" + from.NameU + "'!PinX,'" + from.NameU + "'!PinY))";
            connector.Sheet.Get("BeginY").FormulaForceU = "PAR(PNT('" + from.NameU + "'!PinX,'" + from.NameU + "'!PinY))";
            connector.Sheet.Get("EndX").FormulaForceU = "PAR(PNT('" + to.NameU + "'!PinX,'" + to.NameU + "'!PinY))";
            connector.Sheet.Get("EndY").FormulaForceU = "PAR(PNT('" + to.NameU + "'!PinX,'" + to.NameU + "'!PinY))";
            HostOutput.Line("glued " + connector.Name + " from " + from.Name + " to " + to.Name);
        }

        private static void Trigger(VisioShape shape, string cellName, string what)
        {
            VisioCell cell = shape.Sheet.Find(cellName, false);
            if (cell == null || cell.StoredFormula == null)
            {
                HostOutput.Line(what + " on " + shape.Name + ": nothing happens (no " + cellName + " formula)");
                return;
            }
            HostOutput.Line(what + " on " + shape.Name + ": " + cellName + " = " + cell.FormulaU);
            cell.Trigger();
        }

        private static void Action(VisioShape shape, string row)
        {
            VisioCell action = shape.Sheet.Find("Actions." + row, false);
            if (action == null)
            {
                throw new ArgumentException(shape.Name + " has no right-click item (Actions row) " + row + ".");
            }
            if (IsTrue(shape, "Actions." + row + ".Invisible") || IsTrue(shape, "Actions." + row + ".Disabled"))
            {
                HostOutput.Line("right-click item " + row + " of " + shape.Name + " cannot be chosen: it is hidden or disabled");
                return;
            }
            Trigger(shape, "Actions." + row, "right-click item " + row);
        }

        private static bool IsTrue(VisioShape shape, string cellName)
        {
            VisioCell cell = shape.Sheet.Find(cellName, false);
            return cell != null && cell.ResultIU != 0;
        }

        private void RequireAddIn()
        {
            if (!_addIn.IsLoaded)
            {
                throw new InvalidOperationException("The add-in is not loaded.");
            }
        }

        private void Wait(double seconds)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                Idle();
                Thread.Sleep(50);
            }
        }
    }
}
