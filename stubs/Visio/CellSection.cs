// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// One ShapeSheet section: its rows in order. The Object section keeps its rows at Visio's fixed row
// numbers, with gaps where a sheet of that kind has no such row.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class CellSection
    {
        private readonly ShapeSheet _sheet;
        private readonly short _index;
        private readonly List<CellRow> _rows = new List<CellRow>();

        public CellSection(ShapeSheet sheet, short index)
        {
            _sheet = sheet;
            _index = index;
        }

        public ShapeSheet Sheet
        {
            get { return _sheet; }
        }

        public short Index
        {
            get { return _index; }
        }

        public short Count
        {
            get { return (short)_rows.Count(r => r != null); }
        }

        public IEnumerable<CellRow> Rows
        {
            get { return _rows.Where(r => r != null); }
        }

        public CellRow RowAt(short index)
        {
            // visRowLast names the last row (as the add-in's AddRow(visRowLast) + CellsSRC(visRowLast) pairs use it)
            index = index == (short)VisRowIndices.visRowLast ? (short)(_rows.Count - 1) : index;
            return index >= 0 && index < _rows.Count ? _rows[index] : null;
        }

        public CellRow Find(string name)
        {
            return _rows.FirstOrDefault(r => r != null && string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public short IndexOf(CellRow row)
        {
            return (short)_rows.IndexOf(row);
        }

        /// <summary>
        /// Adds a row before the row at <paramref name="index"/>; visRowLast or an index past the end
        /// appends. A row without a name in a section that names rows is called Row_N, as in Visio.
        /// </summary>
        public CellRow Insert(short index, string name, short tag, bool local)
        {
            if (name == null && CellNames.HasNamedRows(_index))
            {
                name = NewRowName();
            }
            if (name != null && Find(name) != null)
            {
                throw new ArgumentException("A row named " + name + " exists already in section " + _index + ".");
            }
            CellRow row = new CellRow(this, name, tag, local);
            if (index == (short)VisRowIndices.visRowLast || index < 0 || index >= _rows.Count)
            {
                _rows.Add(row);
            }
            else
            {
                _rows.Insert(index, row);
            }
            return row;
        }

        /// <summary>
        /// Puts a row at a fixed row number, filling the gap before it with missing rows.
        /// </summary>
        public CellRow PlaceAt(short index, bool local)
        {
            while (_rows.Count <= index)
            {
                _rows.Add(null);
            }
            if (_rows[index] == null)
            {
                string name = CellNames.HasNamedRows(_index) ? NewRowName() : null;
                _rows[index] = new CellRow(this, name, 0, local);
            }
            return _rows[index];
        }

        public void Remove(CellRow row)
        {
            if (_index == CellNames.ObjectSection)
            {
                _rows[_rows.IndexOf(row)] = null;
            }
            else
            {
                _rows.Remove(row);
            }
        }

        private string NewRowName()
        {
            int number = _rows.Count + 1;
            while (Find("Row_" + number.ToString(CultureInfo.InvariantCulture)) != null)
            {
                number++;
            }
            return "Row_" + number.ToString(CultureInfo.InvariantCulture);
        }
    }
}
