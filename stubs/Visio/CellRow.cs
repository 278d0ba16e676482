// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// One ShapeSheet row: its cells by column (made when first asked for), its name where its section
// names rows, and whether the shape made it itself or took it over from its master.
using System;
using System.Collections.Generic;

namespace VisioStandIn
{
    internal sealed class CellRow
    {
        private readonly CellSection _section;
        private readonly SortedDictionary<short, VisioCell> _cells = new SortedDictionary<short, VisioCell>();
        private string _name;

        public CellRow(CellSection section, string name, short tag, bool local)
        {
            _section = section;
            _name = name;
            Tag = tag;
            IsLocal = local;
        }

        public CellSection Section
        {
            get { return _section; }
        }

        public string Name
        {
            get { return _name; }
        }

        public short Tag { get; set; }

        /// <summary>
        /// True for a row that the shape made itself; false for one taken over from its master
        /// (and for the fixed rows of the Object section).
        /// </summary>
        public bool IsLocal { get; set; }

        public short Index
        {
            get { return _section.IndexOf(this); }
        }

        public IEnumerable<VisioCell> Cells
        {
            get { return _cells.Values; }
        }

        public VisioCell GetCell(short column)
        {
            VisioCell cell;
            if (!_cells.TryGetValue(column, out cell))
            {
                cell = new VisioCell(this, column);
                _cells.Add(column, cell);
            }
            return cell;
        }

        public void Rename(string name)
        {
            if (!CellNames.CanNameRows(_section.Index))
            {
                throw new InvalidOperationException("The rows of section " + _section.Index + " have no names.");
            }
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("A row name is empty.");
            }
            CellRow other = _section.Find(name);
            if (other != null && other != this)
            {
                throw new ArgumentException("A row named " + name + " exists already.");
            }
            _name = name;
            IsLocal = true;
            _section.Sheet.Shape.OnSheetChanged();
        }
    }
}
