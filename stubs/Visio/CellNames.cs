// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// ShapeSheet cell names and their section/row/column addresses, both ways:
// - fixed cells of the Object section by name ("PinX", "Width", "BeginX", "PageHeight",
//   "LockGroup", "EventDblClick", ...), at Visio's public row and column numbers (where the add-in's
//   Vis* enums declare a number, that number);
// - rows by name in the Prop, User, Actions, Controls, Hyperlink and Connections sections
//   ("Prop.Id", "Prop.Id.Prompt", "User.bpmn_data", "Actions.toggleEvent.Checked");
// - rows by number in Connections ("Connections.X1") and Geometry ("Geometry1.X2",
//   "Geometry1.NoFill");
// - any other name (such as the add-in's hidden-string names "DecodedString455", which stand for
//   cell names that are not in the tree) is a cell of its own: a row of that name in the host's
//   own section NamedCellSection, column 0. Such a cell exists only where a master, a drawing file
//   or a caller made it;
// - "SRC(section,row,column)" names a cell by its numbers (as drawing files do for cells that have
//   no name here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal static class CellNames
    {
        /// <summary>
        /// The host's own section for cell names that are no ShapeSheet names (not a Visio section).
        /// </summary>
        public const short NamedCellSection = 254;

        public const short ObjectSection = (short)VisSectionIndices.visSectionObject;
        public const short ConnectionsSection = (short)VisSectionIndices.visSectionConnectionPts;
        public const short ControlsSection = 9;
        public const short FirstGeometrySection = (short)VisSectionIndices.visSectionFirstComponent;
        public const short ActionsSection = (short)VisSectionIndices.visSectionAction;
        public const short UserSection = (short)VisSectionIndices.visSectionUser;
        public const short PropSection = (short)VisSectionIndices.visSectionProp;
        public const short HyperlinkSection = 244;

        public const short XFormRow = 1;
        public const short LineRow = 2;
        public const short FillRow = 3;
        public const short XForm1DRow = 4;
        public const short EventRow = (short)VisRowIndices.visRowEvent;
        public const short PageRow = 10;
        public const short LockRow = (short)VisRowIndices.visRowLock;
        public const short MiscRow = (short)VisRowIndices.visRowMisc;
        public const short GroupRow = 22;

        private static readonly Regex SrcPattern = new Regex(@"^SRC\((?<s>-?\d+),\s*(?<r>-?\d+),\s*(?<c>-?\d+)\)$", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
        private static readonly Regex NumberedPattern = new Regex(@"^(?<c>[A-Za-z]+?)(?<n>\d+)$", RegexOptions.CultureInvariant);
        private static readonly Regex GeometryPattern = new Regex(@"^Geometry(?<k>\d+)$", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        private static readonly Dictionary<string, short[]> FixedCells = new Dictionary<string, short[]>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, short> SectionsByName = new Dictionary<string, short>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<short, string[]> ColumnNames = new Dictionary<short, string[]>();
        private static readonly Dictionary<short, short> DefaultColumns = new Dictionary<short, short>();

        static CellNames()
        {
            AddRow(XFormRow, "PinX", "PinY", "Width", "Height", "LocPinX", "LocPinY", "Angle", "FlipX", "FlipY", "ResizeMode");
            AddRow(LineRow, "LineWeight", "LineColor", "LinePattern", "Rounding", "EndArrowSize", "BeginArrow", "EndArrow", "LineCap", "BeginArrowSize", "LineColorTrans");
            AddRow(FillRow, "FillForegnd", "FillBkgnd", "FillPattern", "ShdwForegnd", "ShdwBkgnd", "ShdwPattern", "FillForegndTrans", "FillBkgndTrans");
            AddRow(XForm1DRow, "BeginX", "BeginY", "EndX", "EndY");
            AddRow(PageRow, "PageWidth", "PageHeight", "ShdwOffsetX", "ShdwOffsetY", "PageScale", "DrawingScale");
            AddRow(LockRow, "LockWidth", "LockHeight", "LockMoveX", "LockMoveY", "LockAspect", "LockDelete", "LockBegin", "LockEnd",
                "LockRotate", "LockCrop", "LockVtxEdit", "LockTextEdit", "LockFormat", "LockGroup", "LockCalcWH", "LockSelect");
            AddRow(MiscRow, "NoObjHandles", "NonPrinting", "NoCtlHandles", "NoAlignBox", "UpdateAlignBox", "HideText");
            AddRow(GroupRow, "SelectMode", "DisplayMode", "IsDropTarget", "IsSnapTarget", "IsTextEditTarget", "DontMoveChildren");
            FixedCells["EventDblClick"] = new[] { EventRow, (short)VisCellIndices.visEvtCellDblClick };
            FixedCells["EventDrop"] = new[] { EventRow, (short)VisCellIndices.visEvtCellDrop };

            AddSection("Prop", PropSection, (short)VisCellIndices.visCustPropsValue,
                "Value", "Prompt", "Label", "Format", "SortKey", "Type", "Invisible", "Verify", "LangID", "Calendar");
            AddSection("User", UserSection, (short)VisCellIndices.visUserValue, "Value", "Prompt");
            AddSection("Actions", ActionsSection, (short)VisCellIndices.visActionAction,
                "Menu", "Prompt", "Help", "Action", "Checked", "Disabled", "ReadOnly", "Invisible", "BeginGroup", "ButtonFace", "TagName");
            SetColumn(ActionsSection, (short)VisCellIndices.visActionSortKey, "SortKey");
            SetColumn(ActionsSection, (short)VisCellIndices.visActionFlyoutChild, "FlyoutChild");
            AddSection("Controls", ControlsSection, 0, "X", "Y", "XDyn", "YDyn", "XCon", "YCon", "CanGlue", "Tip");
            SectionsByName["Control"] = ControlsSection;
            AddSection("Hyperlink", HyperlinkSection, 0, "Description", "Address", "SubAddress", "ExtraInfo", "Frame", "NewWindow", "Default", "Invisible");
            AddSection("Connections", ConnectionsSection, (short)VisCellIndices.visCnnctX, "X", "Y", "DirX", "DirY", "Type", "AutoGen");
        }

        /// <summary>
        /// The Object-section rows that a sheet of each kind has: a shape (1-D or 2-D alike, as the
        /// add-in reads the 1-D endpoint row of every shape) rows 1 to 23, a page its page, ruler
        /// and layout rows (10, 18, 24, 25), a document its document row (20).
        /// </summary>
        public static short[] FixedRows(SheetKind kind)
        {
            switch (kind)
            {
                case SheetKind.Shape2D:
                case SheetKind.Shape1D:
                    short[] rows = new short[23];
                    for (short i = 0; i < rows.Length; i++)
                    {
                        rows[i] = (short)(i + 1);
                    }
                    return rows;
                case SheetKind.Page:
                    return new short[] { PageRow, 18, 24, 25 };
                default:
                    return new short[] { 20 };
            }
        }

        public static bool IsGeometry(short section)
        {
            return section >= FirstGeometrySection && section < ActionsSection;
        }

        /// <summary>
        /// True where every row carries a name: the sections that <see cref="Parse"/> reads as
        /// "Section.RowName[.Column]", and the host's NamedCellSection. Rows of Connections have a
        /// name only where one was given (<see cref="CanNameRows"/>).
        /// </summary>
        public static bool HasNamedRows(short section)
        {
            return section == NamedCellSection || (DefaultColumns.ContainsKey(section) && section != ConnectionsSection);
        }

        /// <summary>
        /// True where a row can be given a name: the sections of <see cref="HasNamedRows"/> and
        /// Connections ("Connections.name.X").
        /// </summary>
        public static bool CanNameRows(short section)
        {
            return HasNamedRows(section) || section == ConnectionsSection;
        }

        public static CellReference Parse(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("A cell name is empty.");
            }
            name = name.Trim();
            Match src = SrcPattern.Match(name);
            if (src.Success)
            {
                return new CellReference(ParseShort(src.Groups["s"].Value), null, ParseShort(src.Groups["r"].Value), ParseShort(src.Groups["c"].Value));
            }
            string[] parts = name.Split('.');
            short[] fixedCell;
            if (parts.Length == 1 && FixedCells.TryGetValue(name, out fixedCell))
            {
                return new CellReference(ObjectSection, null, fixedCell[0], fixedCell[1]);
            }
            short section;
            if (parts.Length >= 2 && parts.Length <= 3 && SectionsByName.TryGetValue(parts[0], out section))
            {
                Match numbered = NumberedPattern.Match(parts[1]);
                short numberedColumn;
                if (section == ConnectionsSection && parts.Length == 2 && numbered.Success
                    && TryColumn(section, numbered.Groups["c"].Value, out numberedColumn))
                {
                    return new CellReference(section, null, (short)(ParseShort(numbered.Groups["n"].Value) - 1), numberedColumn);
                }
                short column = DefaultColumns[section];
                if (parts.Length == 3 && !TryColumn(section, parts[2], out column))
                {
                    return Free(name);
                }
                return new CellReference(section, parts[1], 0, column);
            }
            Match geometry = parts.Length == 2 ? GeometryPattern.Match(parts[0]) : Match.Empty;
            if (geometry.Success)
            {
                short geometrySection = (short)(FirstGeometrySection + ParseShort(geometry.Groups["k"].Value) - 1);
                string[] componentCells = { "NoFill", "NoLine", "NoShow", "NoSnap" };
                int componentCell = Array.FindIndex(componentCells, c => string.Equals(c, parts[1], StringComparison.OrdinalIgnoreCase));
                if (componentCell >= 0)
                {
                    return new CellReference(geometrySection, null, 0, (short)componentCell);
                }
                Match vertex = NumberedPattern.Match(parts[1]);
                int vertexCell = vertex.Success ? "XYABCDE".IndexOf(vertex.Groups["c"].Value.ToUpperInvariant(), StringComparison.Ordinal) : -1;
                if (vertexCell >= 0 && vertex.Groups["c"].Value.Length == 1)
                {
                    return new CellReference(geometrySection, null, ParseShort(vertex.Groups["n"].Value), (short)vertexCell);
                }
            }
            return Free(name);
        }

        /// <summary>
        /// The name SRC(section,row,column).
        /// </summary>
        public static string SrcName(short section, short row, short column)
        {
            return string.Format(CultureInfo.InvariantCulture, "SRC({0},{1},{2})", section, row, column);
        }

        /// <summary>
        /// The cell's name as Visio writes it, or "" where the host knows none.
        /// </summary>
        public static string NameOf(short section, short rowIndex, string rowName, short column)
        {
            if (section == ObjectSection)
            {
                foreach (KeyValuePair<string, short[]> cell in FixedCells)
                {
                    if (cell.Value[0] == rowIndex && cell.Value[1] == column)
                    {
                        return cell.Key;
                    }
                }
                return string.Empty;
            }
            if (section == NamedCellSection)
            {
                return rowName ?? string.Empty;
            }
            if (IsGeometry(section))
            {
                string prefix = "Geometry" + (section - FirstGeometrySection + 1).ToString(CultureInfo.InvariantCulture) + ".";
                if (rowIndex == 0)
                {
                    string[] componentCells = { "NoFill", "NoLine", "NoShow", "NoSnap" };
                    return column < componentCells.Length ? prefix + componentCells[column] : string.Empty;
                }
                return column < 7 ? prefix + "XYABCDE"[column] + rowIndex.ToString(CultureInfo.InvariantCulture) : string.Empty;
            }
            string sectionName = null;
            foreach (KeyValuePair<string, short> candidate in SectionsByName)
            {
                if (candidate.Value == section && sectionName == null)
                {
                    sectionName = candidate.Key;
                }
            }
            string columnName = ColumnName(section, column);
            if (sectionName == null || columnName == null)
            {
                return string.Empty;
            }
            if (string.IsNullOrEmpty(rowName))
            {
                return section == ConnectionsSection
                    ? sectionName + "." + columnName + (rowIndex + 1).ToString(CultureInfo.InvariantCulture)
                    : string.Empty;
            }
            return sectionName + "." + rowName + (column == DefaultColumns[section] && section != ConnectionsSection ? string.Empty : "." + columnName);
        }

        private static CellReference Free(string name)
        {
            return new CellReference(NamedCellSection, name, 0, 0);
        }

        private static bool TryColumn(short section, string name, out short column)
        {
            string[] names = ColumnNames[section];
            for (short i = 0; i < names.Length; i++)
            {
                if (string.Equals(names[i], name, StringComparison.OrdinalIgnoreCase))
                {
                    column = i;
                    return true;
                }
            }
            column = 0;
            return false;
        }

        private static string ColumnName(short section, short column)
        {
            string[] names;
            if (!ColumnNames.TryGetValue(section, out names) || column < 0 || column >= names.Length)
            {
                return null;
            }
            return names[column];
        }

        private static short ParseShort(string text)
        {
            return short.Parse(text, CultureInfo.InvariantCulture);
        }

        private static void AddRow(short row, params string[] names)
        {
            for (short i = 0; i < names.Length; i++)
            {
                FixedCells[names[i]] = new[] { row, i };
            }
        }

        private static void AddSection(string name, short section, short defaultColumn, params string[] columns)
        {
            SectionsByName[name] = section;
            DefaultColumns[section] = defaultColumn;
            ColumnNames[section] = columns;
        }

        private static void SetColumn(short section, short column, string name)
        {
            string[] names = ColumnNames[section];
            if (names.Length <= column)
            {
                Array.Resize(ref names, column + 1);
                ColumnNames[section] = names;
            }
            names[column] = name;
        }
    }
}
