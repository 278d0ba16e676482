// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A shape (the Visio Shape interface): a shape on a page or in a group, the shape of a master, a
// page's PageSheet or a document's DocumentSheet. Its cells live in a ShapeSheet; its glues
// (Connects, FromConnects) are read from the BeginX/EndX formulas of 1-D shapes on its page.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioShape : Shape
    {
        private readonly VisioDocument _document;
        private readonly VisioPage _page;
        private readonly VisioMaster _ownerMaster;
        private object _parent;
        private readonly VisioMaster _master;
        private readonly SheetKind _kind;
        private readonly int _id;
        private readonly ShapeSheet _sheet;
        private readonly VisioShapes _shapes;
        private string _name;
        private string _nameU;
        private string _text = string.Empty;
        private bool _deleted;

        /// <summary>
        /// Makes a shape: on <paramref name="page"/> (its page, group or PageSheet), in
        /// <paramref name="ownerMaster"/> (a master's shape) or neither (a DocumentSheet).
        /// </summary>
        public VisioShape(VisioDocument document, VisioPage page, VisioMaster ownerMaster, object parent, int id, SheetKind kind, VisioMaster master)
        {
            _document = document;
            _page = page;
            _ownerMaster = ownerMaster;
            _parent = parent;
            _id = id;
            _kind = kind;
            _master = master;
            _sheet = new ShapeSheet(this, kind);
            _shapes = new VisioShapes();
        }

        public Application Application
        {
            get { return _document.HostApplication; }
        }

        public IndexedProperty<string, short, short> CellExists
        {
            get { return new IndexedGetter2<string, short, short>(get_CellExists); }
        }

        public IndexedProperty<string, short, short> CellExistsU
        {
            get { return new IndexedGetter2<string, short, short>(get_CellExistsU); }
        }

        public IndexedProperty<short, short, short, Cell> CellsSRC
        {
            get { return new IndexedGetter3<short, short, short, Cell>(get_CellsSRC); }
        }

        public IndexedProperty<string, Cell> CellsU
        {
            get { return new IndexedGetter<string, Cell>(get_CellsU); }
        }

        public Connects Connects
        {
            get { return new VisioConnects(GluesFromHere()); }
        }

        public Page ContainingPage
        {
            get { return _page; }
        }

        public Cell this[string localeSpecificCellName]
        {
            get { return get_Cells(localeSpecificCellName); }
        }

        public Document Document
        {
            get { return _document; }
        }

        public Connects FromConnects
        {
            get
            {
                IEnumerable<VisioConnect> glues = _page == null
                    ? Enumerable.Empty<VisioConnect>()
                    : _page.AllShapes().Where(s => s != this).SelectMany(s => s.GluesFromHere()).Where(c => c.ToSheet == this);
                return new VisioConnects(glues);
            }
        }

        public Hyperlinks Hyperlinks
        {
            get { return new VisioHyperlinks(_sheet.GetSection(CellNames.HyperlinkSection, false)); }
        }

        public int ID
        {
            get { return _id; }
        }

        public Master Master
        {
            get { return _master; }
        }

        public string Name
        {
            get { return _name ?? NameID; }
            set
            {
                _name = value;
                OnShapeChanged();
            }
        }

        public string NameID
        {
            get
            {
                switch (_kind)
                {
                    case SheetKind.Page:
                        return "ThePage";
                    case SheetKind.Document:
                        return "TheDoc";
                    default:
                        return "Sheet." + _id.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        public string NameU
        {
            get { return _nameU ?? Name; }
            set
            {
                _nameU = value;
                OnShapeChanged();
            }
        }

        public int OneD
        {
            get { return _kind == SheetKind.Shape1D ? -1 : 0; }
        }

        public object Parent
        {
            get { return _parent; }
        }

        public Shapes Shapes
        {
            get { return _shapes; }
        }

        public string Text
        {
            get { return _text; }
            // Setting the text marks the document modified but raises no event in this stub,
            // unlike Visio, which fires TextChanged.
            set
            {
                _text = value ?? string.Empty;
                OnSheetChanged();
            }
        }

        internal VisioApplication HostApplication
        {
            get { return _document.HostApplication; }
        }

        internal VisioDocument HostDocument
        {
            get { return _document; }
        }

        internal VisioPage HostPage
        {
            get { return _page; }
        }

        internal VisioMaster OwnerMaster
        {
            get { return _ownerMaster; }
        }

        internal VisioMaster HostMaster
        {
            get { return _master; }
        }

        internal ShapeSheet Sheet
        {
            get { return _sheet; }
        }

        internal VisioShapes SubShapes
        {
            get { return _shapes; }
        }

        internal SheetKind Kind
        {
            get { return _kind; }
        }

        internal bool IsDeleted
        {
            get { return _deleted; }
        }

        /// <summary>
        /// The name as set, or null where the shape goes by its NameID.
        /// </summary>
        internal string OwnName
        {
            get { return _name; }
        }

        internal string OwnNameU
        {
            get { return _nameU; }
        }

        public short AddNamedRow(short Section, string RowName, short RowTag)
        {
            return _sheet.AddNamedRow(Section, RowName, RowTag);
        }

        public short AddRow(short Section, short Row, short RowTag)
        {
            return _sheet.AddRow(Section, Row, RowTag);
        }

        public short AddSection(short Section)
        {
            return _sheet.AddSection(Section);
        }

        public void Delete()
        {
            if (_kind == SheetKind.Page || _kind == SheetKind.Document)
            {
                throw new InvalidOperationException("A " + NameID + " sheet cannot be deleted.");
            }
            if (_deleted)
            {
                throw new InvalidOperationException("The shape has been deleted already.");
            }
            HostApplication.RaiseBeforeShapeDelete(this);
            foreach (VisioConnect glue in ((VisioConnects)FromConnects).Items)
            {
                glue.Unglue();
            }
            ParentShapes.Remove(this);
            _deleted = true;
            HostApplication.OnShapeDeleted(this);
            OnSheetChanged();
        }

        public void DeleteRow(short Section, short Row)
        {
            _sheet.DeleteRow(Section, Row);
        }

        public Shape Drop(object ObjectToDrop, double xPos, double yPos)
        {
            if (_page == null || _kind == SheetKind.Page)
            {
                if (_page != null)
                {
                    return _page.Drop(ObjectToDrop, xPos, yPos);
                }
                throw new NotSupportedException("The stand-in drops onto pages and groups only.");
            }
            return _page.DropInto(this, ObjectToDrop, xPos, yPos);
        }

        /// <summary>
        /// This stub looks the local name up as a universal name, unlike Visio, where CellExists
        /// takes the local name and CellExistsU the universal one.
        /// </summary>
        public short get_CellExists(string localeSpecificCellName, short fExistsLocally)
        {
            return get_CellExistsU(localeSpecificCellName, fExistsLocally);
        }

        public short get_CellExistsU(string localeIndependentCellName, short fExistsLocally)
        {
            return _sheet.Exists(_sheet.Find(localeIndependentCellName, false), fExistsLocally != 0) ? (short)-1 : (short)0;
        }

        /// <summary>
        /// Cells and CellsU share one lookup in this stub, so a local name is read as a universal
        /// name, unlike Visio, where Cells takes the local name and CellsU the universal one.
        /// </summary>
        public Cell get_Cells(string localeSpecificCellName)
        {
            return _sheet.Get(localeSpecificCellName);
        }

        public Cell get_CellsSRC(short Section, short Row, short Column)
        {
            return _sheet.Get(Section, Row, Column);
        }

        public short get_CellsSRCExists(short Section, short Row, short Column, short fExistsLocally)
        {
            return _sheet.Exists(_sheet.Find(Section, Row, Column, false), fExistsLocally != 0) ? (short)-1 : (short)0;
        }

        public Cell get_CellsU(string localeIndependentCellName)
        {
            return _sheet.Get(localeIndependentCellName);
        }

        public short get_RowCount(short Section)
        {
            return _sheet.RowCount(Section);
        }

        public Section get_Section(short Index)
        {
            CellSection section = _sheet.GetSection(Index, false);
            if (section == null)
            {
                throw new ArgumentException("The shape " + Name + " has no section " + Index + ".");
            }
            return new VisioSection(section);
        }

        public short get_SectionExists(short Section, short fExistsLocally)
        {
            return _sheet.SectionExists(Section, fExistsLocally != 0) ? (short)-1 : (short)0;
        }

        public void GetFormulasU(ref Array SRCStream, out Array formulaArray)
        {
            short[] codes = ToShorts(SRCStream);
            object[] formulas = new object[codes.Length / 3];
            for (int i = 0; i < formulas.Length; i++)
            {
                formulas[i] = _sheet.Get(codes[i * 3], codes[i * 3 + 1], codes[i * 3 + 2]).FormulaU;
            }
            formulaArray = formulas;
        }

        /// <summary>
        /// Flags: visGetFloats 0, visGetTruncatedInts 1, visGetRoundedInts 2, visGetStrings 3.
        /// One unit per result (or the first for all).
        /// </summary>
        public void GetResults(ref Array SRCStream, short Flags, ref Array UnitsNamesOrCodes, out Array resultArray)
        {
            short[] codes = ToShorts(SRCStream);
            object[] results = new object[codes.Length / 3];
            for (int i = 0; i < results.Length; i++)
            {
                VisioCell cell = _sheet.Get(codes[i * 3], codes[i * 3 + 1], codes[i * 3 + 2]);
                object units = UnitsNamesOrCodes == null || UnitsNamesOrCodes.Length == 0
                    ? null
                    : UnitsNamesOrCodes.GetValue(Math.Min(i, UnitsNamesOrCodes.Length - 1));
                switch (Flags)
                {
                    case 1:
                        results[i] = cell.get_ResultInt(units, 0);
                        break;
                    case 2:
                        results[i] = cell.get_ResultInt(units, 1);
                        break;
                    case 3:
                        results[i] = cell.get_ResultStr(units);
                        break;
                    default:
                        results[i] = cell.get_Result(units);
                        break;
                }
            }
            resultArray = results;
        }

        /// <summary>
        /// Moves the group's shapes to the group's parent and deletes the group. Positions are not
        /// converted (no formula evaluator): a member keeps its PinX/PinY formulas.
        /// </summary>
        public void Ungroup()
        {
            if (_shapes.Count == 0)
            {
                throw new InvalidOperationException("The shape " + Name + " is no group.");
            }
            VisioShapes target = ParentShapes;
            foreach (VisioShape member in _shapes.Items.ToList())
            {
                _shapes.Remove(member);
                member._parent = _parent;
                target.Add(member);
            }
            Delete();
        }

        /// <summary>
        /// The glues of this 1-D shape: BeginX and EndX formulas that refer to a shape of the page.
        /// </summary>
        internal IEnumerable<VisioConnect> GluesFromHere()
        {
            if (_kind != SheetKind.Shape1D || _page == null)
            {
                yield break;
            }
            string[] ends = { "BeginX", "EndX" };
            short[] parts = { VisioConnect.BeginPart, VisioConnect.EndPart };
            for (int i = 0; i < ends.Length; i++)
            {
                VisioCell cell = _sheet.Find(ends[i], false);
                VisioShape target = cell == null ? null : _page.FindReferencedShape(cell.FormulaU, this);
                if (target != null)
                {
                    yield return new VisioConnect(this, cell, parts[i], target);
                }
            }
        }

        internal void SetNames(string name, string nameU)
        {
            _name = name;
            _nameU = nameU;
        }

        internal void LoadText(string text)
        {
            _text = text ?? string.Empty;
        }

        internal void OnSheetChanged()
        {
            _document.MarkModified();
        }

        private VisioShapes ParentShapes
        {
            get
            {
                VisioShape group = _parent as VisioShape;
                if (group != null)
                {
                    return group.SubShapes;
                }
                VisioPage page = _parent as VisioPage;
                if (page != null)
                {
                    return page.HostShapes;
                }
                return ((VisioMaster)_parent).HostShapes;
            }
        }

        private void OnShapeChanged()
        {
            OnSheetChanged();
            if (_page != null && _kind != SheetKind.Page)
            {
                HostApplication.RaiseShapeChanged(this);
            }
        }

        private static short[] ToShorts(Array stream)
        {
            short[] codes = new short[stream.Length];
            for (int i = 0; i < codes.Length; i++)
            {
                codes[i] = Convert.ToInt16(stream.GetValue(i), CultureInfo.InvariantCulture);
            }
            return codes;
        }
    }
}
