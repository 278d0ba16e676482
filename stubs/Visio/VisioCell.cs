// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A ShapeSheet cell (the Visio Cell interface). The formula is kept as text; results come from
// FormulaValue, which evaluates plain literals only (no formula evaluator). Writing Formula or
// FormulaU to a cell whose formula is GUARD(...) fails as in Visio; FormulaForceU and ResultForce
// write anyway. Trigger runs a QUEUEMARKEREVENT("...") formula (as an event or action cell does);
// other formulas are not run.
using System;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioCell : Cell
    {
        private static readonly Regex MarkerFormula = new Regex(
            @"^\s*=?\s*QUEUEMARKEREVENT\(\s*""(?<text>(?:[^""]|"""")*)""\s*\)\s*$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        private readonly CellRow _row;
        private readonly short _column;
        private string _formula;
        private bool _local;

        public VisioCell(CellRow row, short column)
        {
            _row = row;
            _column = column;
        }

        public short Column
        {
            get { return _column; }
        }

        public string Formula
        {
            get { return FormulaU; }
            set { Write(value, false); }
        }

        public string FormulaForceU
        {
            get { return FormulaU; }
            set { Write(value, true); }
        }

        public string FormulaU
        {
            get { return _formula ?? string.Empty; }
            set { Write(value, false); }
        }

        public string LocalName
        {
            get { return Name; }
        }

        public string Name
        {
            get { return CellNames.NameOf(Section, Row, _row.Name, _column); }
        }

        public WriteOnlyIndexedProperty<object, double> ResultForce
        {
            get { return new IndexedSetter<object, double>(set_ResultForce); }
        }

        public IndexedProperty<object, string> ResultStr
        {
            get { return new IndexedGetter<object, string>(get_ResultStr); }
        }

        public short Row
        {
            get { return _row.Index; }
        }

        public string RowName
        {
            get { return _row.Name ?? string.Empty; }
            set { _row.Rename(value); }
        }

        public string RowNameU
        {
            get { return RowName; }
            set { RowName = value; }
        }

        public short Section
        {
            get { return _row.Section.Index; }
        }

        public double this[object UnitsNameOrCode]
        {
            get { return get_Result(UnitsNameOrCode); }
        }

        internal CellRow OwnerRow
        {
            get { return _row; }
        }

        /// <summary>
        /// The formula, or null for a cell that has none.
        /// </summary>
        internal string StoredFormula
        {
            get { return _formula; }
        }

        internal bool IsLocal
        {
            get { return _local || _row.IsLocal; }
        }

        private VisioShape Shape
        {
            get { return _row.Section.Sheet.Shape; }
        }

        public double get_Result(object UnitsNameOrCode)
        {
            return FormulaValue.Parse(_formula).GetNumber(UnitsNameOrCode);
        }

        public int get_ResultInt(object UnitsNameOrCode, short fRound)
        {
            double value = get_Result(UnitsNameOrCode);
            return (int)(fRound != 0 ? Math.Round(value, MidpointRounding.AwayFromZero) : Math.Truncate(value));
        }

        public double ResultIU
        {
            get { return FormulaValue.Parse(_formula).Number; }
        }

        public string get_ResultStr(object UnitsNameOrCode)
        {
            return FormulaValue.Parse(_formula).GetText(UnitsNameOrCode);
        }

        public void set_ResultForce(object UnitsNameOrCode, double value)
        {
            Write(FormulaValue.FormatNumber(FormulaValue.FromUnits(value, UnitsNameOrCode)), true);
        }

        public void Trigger()
        {
            Match marker = MarkerFormula.Match(_formula ?? string.Empty);
            if (marker.Success)
            {
                Shape.HostApplication.QueueMarkerEvent(marker.Groups["text"].Value.Replace("\"\"", "\""));
            }
            else
            {
                Console.WriteLine("visio: cell " + Name + " of " + Shape.Name + " not run (" + FormulaU + "): the stand-in runs QUEUEMARKEREVENT formulas only");
            }
        }

        /// <summary>
        /// Sets the formula without the checks and events of a write: for master formulas taken
        /// over by an instance and for cells read from a drawing file.
        /// </summary>
        internal void Load(string formula, bool local)
        {
            _formula = string.IsNullOrEmpty(formula) ? null : formula;
            _local = local;
        }

        private void Write(string formula, bool force)
        {
            if (!force && FormulaValue.IsGuarded(_formula))
            {
                throw new InvalidOperationException("Cell is guarded: " + Name + " of " + Shape.Name + ".");
            }
            _formula = string.IsNullOrEmpty(formula) ? null : formula;
            _local = true;
            Shape.OnSheetChanged();
        }
    }
}
