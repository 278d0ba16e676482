// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// The ShapeSheet of a shape, page or document: its sections, rows and cells, found by name
// (CellNames) or by section/row/column. An instance of a master starts with the master's rows and
// formulas as inherited ones; what is written to it afterwards is its own ("local").
using System;
using System.Collections.Generic;
using System.Linq;

namespace VisioStandIn
{
    internal sealed class ShapeSheet
    {
        private readonly VisioShape _shape;
        private readonly SortedDictionary<short, CellSection> _sections = new SortedDictionary<short, CellSection>();

        public ShapeSheet(VisioShape shape, SheetKind kind)
        {
            _shape = shape;
            CellSection objectSection = GetSection(CellNames.ObjectSection, true);
            foreach (short row in CellNames.FixedRows(kind))
            {
                objectSection.PlaceAt(row, false);
            }
        }

        public VisioShape Shape
        {
            get { return _shape; }
        }

        /// <summary>
        /// Every cell that exists, by section, row and column.
        /// </summary>
        public IEnumerable<VisioCell> Cells
        {
            get { return _sections.Values.SelectMany(s => s.Rows).SelectMany(r => r.Cells); }
        }

        public IEnumerable<CellSection> Sections
        {
            get { return _sections.Values; }
        }

        public CellSection GetSection(short index, bool create)
        {
            CellSection section;
            if (!_sections.TryGetValue(index, out section) && create)
            {
                section = new CellSection(this, index);
                _sections.Add(index, section);
            }
            return section;
        }

        /// <summary>
        /// The cell of that name, or null where it does not exist and <paramref name="create"/> is
        /// false. With <paramref name="create"/> its row is made (as the shape's own).
        /// </summary>
        public VisioCell Find(string name, bool create)
        {
            CellReference reference = CellNames.Parse(name);
            CellSection section = GetSection(reference.Section, create);
            if (section == null)
            {
                return null;
            }
            CellRow row = reference.RowName != null ? section.Find(reference.RowName) : section.RowAt(reference.RowIndex);
            if (row == null)
            {
                if (!create)
                {
                    return null;
                }
                row = reference.RowName != null
                    ? section.Insert((short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLast, reference.RowName, 0, true)
                    : section.PlaceAt(reference.RowIndex, true);
            }
            return row.GetCell(reference.Column);
        }

        public VisioCell Find(short sectionIndex, short rowIndex, short column, bool create)
        {
            CellSection section = GetSection(sectionIndex, create);
            if (section == null || column < 0)
            {
                return null;
            }
            CellRow row = section.RowAt(rowIndex);
            if (row == null)
            {
                if (!create || rowIndex < 0)
                {
                    return null;
                }
                row = section.PlaceAt(rowIndex, true);
            }
            return row.GetCell(column);
        }

        public VisioCell Get(string name)
        {
            VisioCell cell = Find(name, false);
            if (cell == null)
            {
                throw new ArgumentException("The shape " + _shape.Name + " has no cell " + name + ".");
            }
            return cell;
        }

        public VisioCell Get(short section, short row, short column)
        {
            VisioCell cell = Find(section, row, column, false);
            if (cell == null)
            {
                throw new ArgumentException("The shape " + _shape.Name + " has no cell (" + section + ", " + row + ", " + column + ").");
            }
            return cell;
        }

        public bool Exists(VisioCell cell, bool locally)
        {
            return cell != null && (!locally || cell.IsLocal);
        }

        /// <summary>
        /// Adds a section; for a Geometry section (visSectionFirstComponent) the next free one.
        /// Returns the section's number.
        /// </summary>
        public short AddSection(short index)
        {
            if (index == CellNames.FirstGeometrySection)
            {
                while (_sections.ContainsKey(index))
                {
                    index++;
                }
            }
            CellSection section = GetSection(index, true);
            _shape.OnSheetChanged();
            return section.Index;
        }

        public short AddRow(short sectionIndex, short row, short tag)
        {
            CellSection section = GetSection(sectionIndex, true);
            CellRow added = section.Insert(row, null, tag, true);
            _shape.OnSheetChanged();
            return added.Index;
        }

        public short AddNamedRow(short sectionIndex, string name, short tag)
        {
            if (!CellNames.CanNameRows(sectionIndex))
            {
                throw new ArgumentException("The rows of section " + sectionIndex + " have no names.");
            }
            CellSection section = GetSection(sectionIndex, true);
            CellRow added = section.Insert((short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLast, name, tag, true);
            added.GetCell(0);
            _shape.OnSheetChanged();
            return added.Index;
        }

        public void DeleteRow(short sectionIndex, short rowIndex)
        {
            CellSection section = GetSection(sectionIndex, false);
            CellRow row = section == null ? null : section.RowAt(rowIndex);
            if (row == null)
            {
                throw new ArgumentException("The shape " + _shape.Name + " has no row " + rowIndex + " in section " + sectionIndex + ".");
            }
            section.Remove(row);
            _shape.OnSheetChanged();
        }

        public short RowCount(short sectionIndex)
        {
            CellSection section = GetSection(sectionIndex, false);
            return section == null ? (short)0 : section.Count;
        }

        public bool SectionExists(short sectionIndex, bool locally)
        {
            CellSection section = GetSection(sectionIndex, false);
            return section != null && (!locally || sectionIndex == CellNames.ObjectSection || section.Rows.Any(r => r.IsLocal));
        }

        /// <summary>
        /// Takes over the rows and formulas of another sheet: as inherited ones (a master's sheet
        /// for a new instance), or, with <paramref name="keepLocal"/>, each as local as it is there
        /// (a copy of a shape).
        /// </summary>
        public void CopyFrom(ShapeSheet source, bool keepLocal)
        {
            foreach (CellSection sourceSection in source.Sections)
            {
                CellSection section = GetSection(sourceSection.Index, true);
                foreach (CellRow sourceRow in sourceSection.Rows)
                {
                    bool localRow = keepLocal && sourceRow.IsLocal;
                    CellRow row;
                    if (CellNames.HasNamedRows(section.Index))
                    {
                        row = section.Find(sourceRow.Name) ?? section.Insert((short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLast, sourceRow.Name, sourceRow.Tag, localRow);
                    }
                    else
                    {
                        row = section.RowAt(sourceRow.Index) ?? section.PlaceAt(sourceRow.Index, localRow);
                        row.Tag = sourceRow.Tag;
                    }
                    foreach (VisioCell sourceCell in sourceRow.Cells)
                    {
                        row.GetCell(sourceCell.Column).Load(sourceCell.StoredFormula, keepLocal && sourceCell.IsLocal);
                    }
                }
            }
        }
    }
}
