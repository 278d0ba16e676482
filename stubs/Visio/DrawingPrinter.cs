// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// Prints what the user would see of the active page (--print): the document, the page, its
// shapes with their masters, texts, glues and cells (those with a formula: "name = formula", and
// "-> result" where the formula is a literal the host can evaluate).
using System.Collections.Generic;
using System.Linq;

namespace VisioStandIn
{
    /// <summary>
    /// Walks the window's document, then its page, then that page's shapes and their sub-shapes
    /// depth first, adding two spaces of indent per level, and yields one text line for each. Only
    /// cells with a stored formula are listed, and the selection comes last.
    /// </summary>
    internal static class DrawingPrinter
    {
        public static IEnumerable<string> Describe(VisioWindow window)
        {
            VisioDocument document = window.HostDocument;
            VisioPage page = window.HostPage;
            yield return "document " + document.Name + (document.FilePath == null ? string.Empty : " (" + document.FilePath + ")")
                + (document.Saved ? string.Empty : " unsaved") + ", " + document.HostPages.Count + " page(s), masters: "
                + string.Join(", ", document.HostMasters.Items.Select(m => m.NameU));
            foreach (string line in Cells(document.HostDocumentSheet, "  "))
            {
                yield return line;
            }
            yield return "page " + page.Name + " (ID " + page.ID + "), " + page.HostShapes.Count + " shape(s)";
            foreach (string line in Cells(page.HostPageSheet, "  "))
            {
                yield return line;
            }
            foreach (string line in Shapes(page.HostShapes, "  "))
            {
                yield return line;
            }
            yield return "selection: " + string.Join(", ", window.HostSelection.Shapes.Select(s => s.Name));
        }

        private static IEnumerable<string> Shapes(VisioShapes shapes, string indent)
        {
            foreach (VisioShape shape in shapes.Items)
            {
                yield return indent + "shape " + shape.ID + " " + shape.Name
                    + (shape.NameU != shape.Name ? " (NameU " + shape.NameU + ")" : string.Empty)
                    + (shape.HostMaster != null ? " master " + shape.HostMaster.NameU : string.Empty)
                    + (shape.Kind == SheetKind.Shape1D ? " 1-D" : string.Empty)
                    + " text \"" + shape.Text + "\"";
                foreach (VisioConnect glue in shape.GluesFromHere())
                {
                    yield return indent + "  glued " + (glue.FromPart == VisioConnect.BeginPart ? "begin" : "end") + " to " + glue.ToSheet.Name;
                }
                foreach (string line in Cells(shape, indent + "  "))
                {
                    yield return line;
                }
                foreach (string line in Shapes(shape.SubShapes, indent + "  "))
                {
                    yield return line;
                }
            }
        }

        private static IEnumerable<string> Cells(VisioShape shape, string indent)
        {
            foreach (VisioCell cell in shape.Sheet.Cells.Where(c => c.StoredFormula != null))
            {
                string name = cell.Name.Length > 0 ? cell.Name : CellNames.SrcName(cell.Section, cell.Row, cell.Column);
                FormulaValue value = FormulaValue.Parse(cell.StoredFormula);
                string result = value.IsLiteral ? " -> " + value.GetText(null) : string.Empty;
                yield return indent + name + " = " + cell.StoredFormula + result + (cell.IsLocal ? string.Empty : " (inherited)");
            }
        }
    }
}
