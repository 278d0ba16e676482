// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A drawing page (the Visio Page interface): its PageSheet, its shapes, dropping masters, shapes and
// selections onto it, and Export, which draws the page into an image file (PageImage).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioPage : Page
    {
        private static readonly Regex ShapeReference = new Regex(
            @"'(?<name>[^']+)'!|(?<name>[A-Za-z_][\w.]*)!",
            RegexOptions.CultureInvariant);

        private readonly VisioDocument _document;
        private readonly int _id;
        private string _name;
        private string _nameU;
        private readonly VisioShape _pageSheet;
        private readonly VisioShapes _shapes = new VisioShapes();
        private int _nextShapeId = 1;

        public VisioPage(VisioDocument document, int id, string name, string nameU)
        {
            _document = document;
            _id = id;
            _name = name;
            _nameU = nameU ?? name;
            _pageSheet = new VisioShape(document, this, null, this, 0, SheetKind.Page, null);
            _pageSheet.Sheet.Find("PageWidth", true).Load("8.5 in", true);
            _pageSheet.Sheet.Find("PageHeight", true).Load("11 in", true);
        }

        public Application Application
        {
            get { return _document.HostApplication; }
        }

        public short Background
        {
            get { return 0; }
        }

        public Document Document
        {
            get { return _document; }
        }

        public int ID
        {
            get { return _id; }
        }

        /// <summary>
        /// Renaming a page whose NameU is its Name renames both.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    throw new ArgumentException("A page name is empty.");
                }
                if (_nameU == _name)
                {
                    _nameU = value;
                }
                _name = value;
                _document.MarkModified();
            }
        }

        public string NameU
        {
            get { return _nameU; }
        }

        public Shape PageSheet
        {
            get { return _pageSheet; }
        }

        public Shapes Shapes
        {
            get { return _shapes; }
        }

        internal VisioShapes HostShapes
        {
            get { return _shapes; }
        }

        internal VisioShape HostPageSheet
        {
            get { return _pageSheet; }
        }

        internal VisioDocument HostDocument
        {
            get { return _document; }
        }

        /// <summary>
        /// visSelTypeEmpty gives an empty selection, visSelTypeAll (1) one of all the page's shapes.
        /// </summary>
        public Selection CreateSelection(VisSelectionTypes SelType, VisSelectMode IterationMode, object Data)
        {
            switch ((int)SelType)
            {
                case (int)VisSelectionTypes.visSelTypeEmpty:
                    return new VisioSelection(null, Enumerable.Empty<VisioShape>());
                case 1:
                    return new VisioSelection(null, _shapes.Items);
                default:
                    throw new NotSupportedException("The stand-in makes empty selections and selections of all shapes only.");
            }
        }

        public Shape Drop(object ObjectToDrop, double xPos, double yPos)
        {
            VisioSelection selection = ObjectToDrop as VisioSelection;
            return selection != null ? DropSelection(selection, xPos, yPos) : DropInto(null, ObjectToDrop, xPos, yPos);
        }

        /// <summary>
        /// A new rectangle (no master) between the two corners, in inches; raises ShapeAdded.
        /// </summary>
        public Shape DrawRectangle(double x1, double y1, double x2, double y2)
        {
            VisioShape shape = new VisioShape(_document, this, null, this, TakeShapeId(0), SheetKind.Shape2D, null);
            SetLength(shape, "PinX", (x1 + x2) / 2);
            SetLength(shape, "PinY", (y1 + y2) / 2);
            SetLength(shape, "Width", Math.Abs(x2 - x1));
            SetLength(shape, "Height", Math.Abs(y2 - y1));
            shape.Sheet.Find("LocPinX", true).FormulaForceU = "Width*0.5";
            shape.Sheet.Find("LocPinY", true).FormulaForceU = "Height*0.5";
            _shapes.Add(shape);
            _document.MarkModified();
            _document.HostApplication.RaiseShapeAdded(shape);
            return shape;
        }

        public void Export(string FileName)
        {
            PageImage.Export(this, FileName);
        }

        /// <summary>
        /// Drops a master (or a copy of a shape) at x, y (inches) onto the page or into a group, as
        /// Visio does: an instance named after the master (Name.ID where the name is taken),
        /// PinX/PinY (a 1-D shape: BeginX..EndX across its width) at the point, and ShapeAdded.
        /// A master of another document (a stencil) is first copied into this document's masters.
        /// </summary>
        internal VisioShape DropInto(VisioShape group, object objectToDrop, double x, double y)
        {
            VisioMaster master = objectToDrop as VisioMaster;
            VisioShape source = objectToDrop as VisioShape;
            if (master == null && source == null)
            {
                throw new ArgumentException("Drop takes a Master, a Shape or (onto a page) a Selection of the stand-in.");
            }
            if (master != null && master.HostDocument != _document)
            {
                master = _document.HostMasters.Take(master);
            }
            VisioShape template = master != null ? master.MasterShape : source;
            VisioMaster instanceOf = master ?? source.HostMaster;
            object parent = group != null ? (object)group : this;
            VisioShape shape = ShapeCopier.Copy(template, _document, this, null, parent, instanceOf, master == null);
            string name = instanceOf == null ? null : UniqueName(instanceOf.Name, shape.ID);
            string nameU = instanceOf == null ? null : UniqueName(instanceOf.NameU, shape.ID);
            shape.SetNames(name, nameU);
            if (shape.Kind == SheetKind.Shape1D)
            {
                VisioCell width = template.Sheet.Find("Width", false);
                double half = (width == null || width.ResultIU == 0 ? 1 : width.ResultIU) / 2;
                SetLength(shape, "BeginX", x - half);
                SetLength(shape, "BeginY", y);
                SetLength(shape, "EndX", x + half);
                SetLength(shape, "EndY", y);
            }
            SetLength(shape, "PinX", x);
            SetLength(shape, "PinY", y);
            (group != null ? group.SubShapes : _shapes).Add(shape);
            _document.MarkModified();
            _document.HostApplication.RaiseShapeAdded(shape);
            return shape;
        }

        /// <summary>
        /// Drops copies of the selected shapes (their cells and sub-shapes) with the middle of their
        /// boxes at x, y, and ShapeAdded for each; where a copy's formula names another selected
        /// shape (a connector's glue), it names that shape's copy. Returns the first copy (which one
        /// Visio returns is not known for sure).
        /// </summary>
        private VisioShape DropSelection(VisioSelection selection, double x, double y)
        {
            List<VisioShape> sources = selection.Shapes.ToList();
            double dx = x - (sources.Min(s => Side(s, "PinX", "Width", -1)) + sources.Max(s => Side(s, "PinX", "Width", 1))) / 2;
            double dy = y - (sources.Min(s => Side(s, "PinY", "Height", -1)) + sources.Max(s => Side(s, "PinY", "Height", 1))) / 2;
            Dictionary<string, string> copyNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            List<VisioShape> copies = new List<VisioShape>();
            foreach (VisioShape source in sources)
            {
                VisioShape copy = ShapeCopier.Copy(source, _document, this, null, this, source.HostMaster, true);
                copy.SetNames(source.OwnName == null ? null : UniqueName(source.OwnName, copy.ID),
                    source.OwnNameU == null ? null : UniqueName(source.OwnNameU, copy.ID));
                copyNames[source.NameID] = copyNames[source.Name] = copyNames[source.NameU] = copy.NameU;
                copies.Add(copy);
                _shapes.Add(copy);
            }
            string[] positions = { "PinX", "PinY", "BeginX", "BeginY", "EndX", "EndY" };
            foreach (VisioCell cell in copies.SelectMany(c => c.Sheet.Cells).Where(c => c.IsLocal && c.StoredFormula != null).ToList())
            {
                if (ShapeReference.IsMatch(cell.StoredFormula))
                {
                    cell.FormulaForceU = ShapeReference.Replace(cell.StoredFormula,
                        m => copyNames.ContainsKey(m.Groups["name"].Value) ? "'" + copyNames[m.Groups["name"].Value] + "'!" : m.Value);
                }
                else if (positions.Contains(cell.Name))
                {
                    cell.FormulaForceU = FormulaValue.FormatNumber(cell.ResultIU + (cell.Name.EndsWith("X") ? dx : dy)) + " in";
                }
            }
            _document.MarkModified();
            foreach (VisioShape copy in copies)
            {
                _document.HostApplication.RaiseShapeAdded(copy);
            }
            return copies.FirstOrDefault();
        }

        // the left (sign -1) or right (+1) side of a shape's box, or its bottom or top, in inches
        private static double Side(VisioShape shape, string pin, string size, int sign)
        {
            VisioCell sizeCell = shape.Sheet.Find(size, false);
            return shape.Sheet.Get(pin).ResultIU + sign * (sizeCell == null ? 0 : sizeCell.ResultIU / 2);
        }

        internal int TakeShapeId(int wanted)
        {
            if (wanted > 0)
            {
                _nextShapeId = Math.Max(_nextShapeId, wanted + 1);
                return wanted;
            }
            return _nextShapeId++;
        }

        internal IEnumerable<VisioShape> AllShapes()
        {
            return _shapes.AllShapes();
        }

        /// <summary>
        /// The name itself where no shape of the page has it, else name.ID.
        /// </summary>
        internal string UniqueName(string name, int id)
        {
            bool taken = AllShapes().Any(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(s.NameU, name, StringComparison.OrdinalIgnoreCase));
            return taken ? name + "." + id.ToString(CultureInfo.InvariantCulture) : name;
        }

        /// <summary>
        /// The top-most 2-D shape of the page whose box (PinX/PinY, Width x Height) holds the point.
        /// </summary>
        internal VisioShape ShapeAt(double x, double y)
        {
            return _shapes.Items.Reverse().FirstOrDefault(s => s.Kind == SheetKind.Shape2D && Holds(s, x, y));
        }

        /// <summary>
        /// A shape of the page by ID (a number or #number), NameU, Name or NameID.
        /// </summary>
        internal VisioShape FindShape(string nameOrId)
        {
            int id;
            string number = nameOrId.TrimStart('#');
            if (int.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
            {
                return AllShapes().FirstOrDefault(s => s.ID == id);
            }
            return AllShapes().FirstOrDefault(s => string.Equals(s.NameU, nameOrId, StringComparison.OrdinalIgnoreCase))
                ?? AllShapes().FirstOrDefault(s => string.Equals(s.Name, nameOrId, StringComparison.OrdinalIgnoreCase))
                ?? AllShapes().FirstOrDefault(s => string.Equals(s.NameID, nameOrId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The first other shape of the page that a formula refers to (Name!Cell or 'Name'!Cell).
        /// </summary>
        internal VisioShape FindReferencedShape(string formula, VisioShape except)
        {
            foreach (Match reference in ShapeReference.Matches(formula ?? string.Empty))
            {
                string name = reference.Groups["name"].Value;
                VisioShape target = AllShapes().FirstOrDefault(s => s != except
                    && (string.Equals(s.NameU, name, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(s.NameID, name, StringComparison.OrdinalIgnoreCase)));
                if (target != null)
                {
                    return target;
                }
            }
            return null;
        }

        private static bool Holds(VisioShape shape, double x, double y)
        {
            VisioCell pinX = shape.Sheet.Find("PinX", false);
            VisioCell pinY = shape.Sheet.Find("PinY", false);
            VisioCell width = shape.Sheet.Find("Width", false);
            VisioCell height = shape.Sheet.Find("Height", false);
            if (pinX == null || pinY == null || width == null || height == null)
            {
                return false;
            }
            return Math.Abs(x - pinX.ResultIU) <= width.ResultIU / 2
                && Math.Abs(y - pinY.ResultIU) <= height.ResultIU / 2;
        }

        private static void SetLength(VisioShape shape, string cellName, double inches)
        {
            shape.Sheet.Find(cellName, true).FormulaForceU = FormulaValue.FormatNumber(inches) + " in";
        }
    }
}
