/*
 * Reads flag nodes from an XML document, groups them by the element id in their class attribute,
 * and for each group drops a master shape on the Visio page that holds the matching shape. The
 * dropped shape is linked to that shape through cell formulas and carries the group's combined
 * text. LinkShapesFromXml is the entry point. It first calls DeleteFlaggedShapes, which removes
 * every shape carrying the associated-id cell, so shapes dropped on an earlier run are cleared
 * before new ones are added. It then fills a dictionary of LinkTarget entries and calls
 * DropLinkShape once per entry. DropLinkShape switches the active window's page and restores it
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ZenvoNia.Models;
using EvsaNor;

namespace App
{

    internal class VisioDropLinker
    {

        /// <summary>
        /// Builds one LinkTarget per element id from the flag nodes, then drops one shape per
        /// element. The order matters: the old flagged shapes are deleted before parsing, so the
        /// new drops are not removed by the same run.
        /// </summary>
        public static void LinkShapesFromXml(Configuration configuration, Microsoft.Office.Interop.Visio.Document active, System.Xml.XmlDocument doc)
        {
            DeleteFlaggedShapes(active);
            var nsmgr = new XmlNamespaceManager(doc.NameTable);
            // The prefix registered here must match the one used in the XPath constants below, or
            // SelectNodes and SelectSingleNode find nothing.
            nsmgr.AddNamespace(ZenvoNia.Dto.AbstractMacroDto.BPMN_2_0_RIPL, ZenvoNia.Dto.AbstractMacroDto.BPMN_2_0_RIPL_NSURI);

            // Keyed by element id, so several flag nodes for the same element collapse into one
            // entry and produce one dropped shape.
            var ownerFalgs = new Dictionary<string, LinkTarget>();

            var list = doc.SelectNodes(ZenvoNia.Dto.AbstractMacroDto.X_PATH_PERMISSION_FLAG, nsmgr);
            foreach (XmlNode flagNode in list)
            {
                // Flag nodes without the class-with-id attribute are skipped entirely.
                if (flagNode.Attributes.GetNamedItem(ZenvoNia.Dto.AbstractMacroDto.CLASSWITHID) != null)
                {
                    var bpmnElement = flagNode.Attributes.GetNamedItem(ZenvoNia.Dto.AbstractMacroDto.CLASSWITHID).Value;

                    // Nodes whose id equals the default choreography id get no linked shape.
                    if (bpmnElement != null && !bpmnElement.Equals(ZenvoNia.Dto.AbstractMacroDto.DEFAULT_CHOREOGRAPHY_ID))
                    {
                        // The returned array holds the page id at index 0 and the shape id at
                        // index 1. A null result means the element has no Visio counterpart, and
                        // the node is skipped.
                        var visioIds = EvsaNor.Utils.VisioMacroUtil.ToVisioId(active, bpmnElement);
                        if (visioIds != null)
                        {
                            var pageId = visioIds[0];
                            var shapeId = visioIds[1];

                            var type = flagNode.Attributes.GetNamedItem(ZenvoNia.Dto.AbstractMacroDto.TYPE)?.Value;
                            // Null when the text node is missing. The concatenation below then
                            // adds only the separator for this node.
                            var permission = flagNode.SelectSingleNode(ZenvoNia.Dto.AbstractMacroDto.X_PATH_PERMISSION_FLAG_TEXT, nsmgr)?.Value;

                            LinkTarget owner = null;
                            // Reuses the existing entry for a repeated id, so text from every node
                            // of that element accumulates in one place.
                            if (ownerFalgs.ContainsKey(bpmnElement))
                            {
                                owner = ownerFalgs[bpmnElement];
                            }

                            if (owner == null)
                            {
                                owner = new LinkTarget();
                                ownerFalgs[bpmnElement] = owner;
                            }

                            // Every branch stores the node's own type, so for a repeated id the
                            // last flag node's type is kept, as are its shape and page ids.
                            if (ZenvoNia.Dto.AbstractMacroDto.ATTACHED_NODE_FLAG.Equals(type))
                            {
                                owner.Action = type;
                            }
                            else if (ZenvoNia.Dto.AbstractMacroDto.ARTIFACT_NODE_FLAG.Equals(type))
                            {
                                owner.Action = type;
                            }
                            else
                            {
                                owner.Action = type;
                            }
                            owner.SourceKey = bpmnElement;
                            owner.ShapeId = shapeId;
                            owner.PageId = pageId;
                            // Content starts null, and string concatenation treats null as empty.
                            // So two nodes with texts "A" and "B" give "A", separator, "B",
                            // separator.
                            owner.Content = owner.Content + permission + ZenvoNia.Dto.AbstractMacroDto.CHR_10;
                        }
                    }
                }
            }

            foreach (var dd in ownerFalgs)
            {
                // Trailing carriage returns and line feeds are trimmed, so the last separator does
                // not reach the dropped shape's comment.
                DropLinkShape(dd.Value.SourceKey, configuration, active, dd.Value.PageId, dd.Value.ShapeId, dd.Value.Content.TrimEnd('\r', '\n'), dd.Value.Action);
            }
            // Clears any selection left by the drops.
            active.Application.ActiveWindow.DeselectAll();
        }

        /// <summary>
        /// Finds the page whose ID matches pageId. It adds a named connection point to the target
        /// shape if missing, then drops the permission master there and ties it to the target
        /// through cell formulas.
        /// </summary>
        static void DropLinkShape(string bpmnElement, Configuration configuration, Microsoft.Office.Interop.Visio.Document active, string pageId, string shapeId, string permission, string type)
        {
            // Tags are stripped before the text is written into the comment cell.
            permission = StripTags(permission);
            // Remembered so the user's page can be restored after the loop switches pages.
            Microsoft.Office.Interop.Visio.Page drawing = active.Application.ActivePage;
            foreach (Microsoft.Office.Interop.Visio.Page page in active.Pages)
            {
                // The drop below uses the active window's page, so the window has to show each
                // page in turn for the drop to land on the matching one.
                active.Application.ActiveWindow.Page = page;
                if (shapeId != null && pageId != null)
                {
                    // Both sides go through number formatting, so "007" matches a page with ID 7.
                    // pageId must parse as a long, and this parse sits outside the try below.
                    if (page.ID.ToString().Equals(long.Parse(pageId).ToString()))
                    {
                        // Any exception from the shape lookup through the last cell write is
                        // swallowed. A missing shape or master skips only this element, and cells
                        // already written in the attempt stay as they are.
                        try
                        {
                            // permission_drop
                            var shape = page.Shapes.ItemFromID[(int)long.Parse(shapeId)];

                            // The connection-point row is added only when the named cell is absent
                            // anywhere on the shape.
                            if (shape.CellExists[ZenvoNia.Dto.AbstractMacroDto.CELL_PERMISSION_DROP,
                                (short)Microsoft.Office.Interop.Visio.VisExistsFlags.visExistsAnywhere] == (short)Microsoft.Office.Interop.Visio.VisBoolean.visFalse)
                            {
                                // AddRow needs the Connection Points section to exist first.
                                if (shape.SectionExists[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionConnectionPts,
                                        (short)Microsoft.Office.Interop.Visio.VisExistsFlags.visExistsAnywhere] == (short)Microsoft.Office.Interop.Visio.VisBoolean.visFalse)
                                {
                                    shape.AddSection((short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionConnectionPts);
                                }

                                // Appends a row at the end of the section. The following writes
                                // that use visRowLast address this new row.
                                shape.AddRow((short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionConnectionPts, (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLast,
                                    (short)Microsoft.Office.Interop.Visio.VisRowTags.visTagDefault);

                                // Naming the new row gives it a stable name instead of a
                                // positional one.
                                shape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionConnectionPts,
                                     (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLast,
                                     (short)Microsoft.Office.Interop.Visio.VisCellIndices.visX].RowNameU
                                     = ZenvoNia.Dto.AbstractMacroDto.ROWNAME_PERMISSION_DROP;

                                // One-dimensional shapes take their point position from the
                                // shape's own connection points or from a fixed formula.
                                // Two-dimensional shapes get a different pair of formulas.
                                if (shape.OneD == (int)Microsoft.Office.Interop.Visio.VisBoolean.visTrue)
                                {
                                    // Count includes the row just added. When more than two rows
                                    // exist, the new point copies the X and Y formulas of the
                                    // section's first row, so it sits on that point.
                                    if (shape.Section[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionConnectionPts].Count > 2)
                                    {
                                        var row = (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowConnectionPts;
                                        shape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionConnectionPts,
                                             (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLast,
                                             (short)Microsoft.Office.Interop.Visio.VisCellIndices.visX].FormulaU
                                             = shape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionConnectionPts, row,
                                             (short)Microsoft.Office.Interop.Visio.VisCellIndices.visX].FormulaU;

                                        shape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionConnectionPts,
                                            (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLast,
                                            (short)Microsoft.Office.Interop.Visio.VisCellIndices.visY].FormulaU
                                            = shape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionConnectionPts, row,
                                            (short)Microsoft.Office.Interop.Visio.VisCellIndices.visY].FormulaU;
                                    }
                                    else
                                    {
                                        // With two or fewer rows, the preset label and position
                                        // formulas are used instead of copying.
                                        shape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionConnectionPts,
                                             (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLast,
                                             (short)Microsoft.Office.Interop.Visio.VisCellIndices.visX].FormulaU
                                             = ZenvoNia.Dto.AbstractMacroDto.CELL_PERMISSION_DROP_FORMAT_LABEL;

                                        shape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionConnectionPts,
                                             (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLast,
                                             (short)Microsoft.Office.Interop.Visio.VisCellIndices.visY].FormulaU
                                             = ZenvoNia.Dto.AbstractMacroDto.CELL_PERMISSION_DROP_FORMAT;
                                    }
                                }
                                else
                                {
                                    // Two-dimensional shapes always receive these preset formulas.
                                    shape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionConnectionPts,
                                             (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLast,
                                             (short)Microsoft.Office.Interop.Visio.VisCellIndices.visX].FormulaU
                                            = ZenvoNia.Dto.AbstractMacroDto.CELL_PERMISSION_DROPING_FORMAY_LABEL;
                                    shape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionConnectionPts,
                                         (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLast,
                                         (short)Microsoft.Office.Interop.Visio.VisCellIndices.visY].FormulaU
                                        = ZenvoNia.Dto.AbstractMacroDto.CELL_PERMISSION_DROPING_FORMAY;
                                }

                            }

                            // Drops at the origin of the page the window is currently showing,
                            // which is the matching page set above. The pin cells are then
                            // overwritten with the default formula.
                            var axmlshape = active.Application.ActiveWindow.PageAsObj.Drop(active.Application.ActiveDocument
                                .Masters[ZenvoNia.Dto.AbstractMacroDto.PERMISSION_MASTER], 0, 0);
                            axmlshape.CellsU[ZenvoNia.Dto.AbstractMacroDto.PIN_X].FormulaU = ZenvoNia.Dto.AbstractMacroDto.DEFAULT_PIN;
                            axmlshape.CellsU[ZenvoNia.Dto.AbstractMacroDto.PIN_Y].FormulaU = ZenvoNia.Dto.AbstractMacroDto.DEFAULT_PIN;
                            // The cell holds a formula string literal. The type is wrapped in the
                            // quote constant after each embedded quote is replaced, and a null
                            // type becomes an empty literal.
                            axmlshape.CellsU[ZenvoNia.Dto.AbstractMacroDto.PERMISSION_TEXT].FormulaU = ZenvoNia.Dto.AbstractMacroDto.QUOTE +
                                (type ?? string.Empty).Replace(ZenvoNia.Dto.AbstractMacroDto.QUOTE, App.Text.StringTable.GetString91()) + ZenvoNia.Dto.AbstractMacroDto.QUOTE;
                            // The move, size, rotate and text-edit lock cells are all set to the
                            // same default formula.
                            axmlshape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionObject,
                              (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLock,
                              (short)Microsoft.Office.Interop.Visio.VisCellIndices.visLockMoveX].FormulaU = ZenvoNia.Dto.AbstractMacroDto.DEFAULT_ZERO;
                            axmlshape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionObject,
                              (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLock,
                              (short)Microsoft.Office.Interop.Visio.VisCellIndices.visLockMoveY].FormulaU = ZenvoNia.Dto.AbstractMacroDto.DEFAULT_ZERO;
                            axmlshape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionObject,
                              (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLock,
                              (short)Microsoft.Office.Interop.Visio.VisCellIndices.visLockWidth].FormulaU = ZenvoNia.Dto.AbstractMacroDto.DEFAULT_ZERO;
                            axmlshape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionObject,
                              (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLock,
                              (short)Microsoft.Office.Interop.Visio.VisCellIndices.visLockHeight].FormulaU = ZenvoNia.Dto.AbstractMacroDto.DEFAULT_ZERO;
                            axmlshape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionObject,
                               (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLock,
                               (short)Microsoft.Office.Interop.Visio.VisCellIndices.visLockRotate].FormulaU = ZenvoNia.Dto.AbstractMacroDto.DEFAULT_ZERO;
                            axmlshape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionObject,
                               (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLock,
                               (short)Microsoft.Office.Interop.Visio.VisCellIndices.visLockTextEdit].FormulaU = ZenvoNia.Dto.AbstractMacroDto.DEFAULT_ZERO;

                            // Storing the target's ID in this cell is what marks the dropped
                            // shape. DeleteFlaggedShapes removes shapes with this cell on the next
                            // run.
                            axmlshape.CellsU[ZenvoNia.Dto.AbstractMacroDto.ASSOCITED_ID].FormulaU = shape.ID.ToString();
                            // The begin point formula embeds the target's NameID three times,
                            // tying the dropped shape's begin to cells of the target shape.
                            axmlshape.CellsU[ZenvoNia.Dto.AbstractMacroDto.BEGINX].FormulaU = ZenvoNia.Dto.AbstractMacroDto.SHAPE_NAME_BEGNIN +
                                shape.NameID + ZenvoNia.Dto.AbstractMacroDto.SHAPE_NAME_BEGNIN_MID + shape.NameID + ZenvoNia.Dto.AbstractMacroDto.SHAPE_NAME_BEGNIN_END + shape.NameID + ZenvoNia.Dto.AbstractMacroDto.ARROW_START;

                            // Built the same way as the begin formula, using the end-side pieces.
                            axmlshape.CellsU[ZenvoNia.Dto.AbstractMacroDto.ENDX].FormulaU = ZenvoNia.Dto.AbstractMacroDto.SHAPE_NAME_END +
                                shape.NameID + ZenvoNia.Dto.AbstractMacroDto.SHAPE_NAME_END_MID + shape.NameID + ZenvoNia.Dto.AbstractMacroDto.SHAPE_NAME_END_MID_2 + shape.NameID + ZenvoNia.Dto.AbstractMacroDto.ARROW_START;

                            // The stripped text goes into the shape comment as a quoted literal,
                            // with embedded quotes replaced.
                            axmlshape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionObject,
                             (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowMisc,
                             (short)Microsoft.Office.Interop.Visio.VisCellIndices.visComment].FormulaU = ZenvoNia.Dto.AbstractMacroDto.QUOTE +
                                permission.Replace(ZenvoNia.Dto.AbstractMacroDto.QUOTE, App.Text.StringTable.GetString91()) + ZenvoNia.Dto.AbstractMacroDto.QUOTE;

                            // The double-click handler formula embeds the element id between fixed
                            // start and end pieces.
                            axmlshape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionObject,
                             (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowEvent,
                             (short)Microsoft.Office.Interop.Visio.VisCellIndices.visEvtCellDblClick].FormulaU = ZenvoNia.Dto.AbstractMacroDto.PIN_BEGIN +
                                bpmnElement.Replace(ZenvoNia.Dto.AbstractMacroDto.QUOTE, App.Text.StringTable.GetString91()) + ZenvoNia.Dto.AbstractMacroDto.PIN_END_2;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            // Restored even when a drop failed, because the catch above keeps exceptions inside
            // the loop.
            active.Application.ActiveWindow.Page = drawing;

        }

        /// <summary>
        /// Drops every character from a '&lt;' through the next '&gt;', brackets included, so
        /// "a&lt;b&gt;c" becomes "ac". A lone '&gt;' is dropped, and an unclosed '&lt;' removes the
        /// rest of the input.
        /// </summary>
        public static string StripTags(string input)
        {
            // The output can never be longer than the input, so a buffer of input length suffices,
            // and arrayIndex marks how much of it is used.
            char[] array = new char[input.Length];
            int arrayIndex = 0;
            bool inside = false;

            for (int i = 0; i < input.Length; i++)
            {
                char let = input[i];
                if (let == '<')
                {
                    inside = true;
                    continue;
                }
                if (let == '>')
                {
                    inside = false;
                    continue;
                }
                if (!inside)
                {
                    array[arrayIndex] = let;
                    arrayIndex++;
                }
            }
            return new string(array, 0, arrayIndex);
        }


        /// <summary>
        /// Deletes, on every page, each shape that has the associated-id cell, inside one undo
        /// scope so a single undo restores them all.
        /// </summary>
        public static void DeleteFlaggedShapes(Microsoft.Office.Interop.Visio.Document document)
        {
            var undoScope = document.Application.BeginUndoScope(ZenvoNia.Dto.AbstractMacroDto.DELETE_PERMISSION);
            try
            {
                foreach (Microsoft.Office.Interop.Visio.Page page in document.Pages)
                {
                    // IDs are collected first and deleted afterwards, so the page's Shapes
                    // collection is not changed while it is being enumerated.
                    List<int> removing = new List<int>();
                    foreach (Microsoft.Office.Interop.Visio.Shape shape in page.Shapes)
                    {
                        // A shape whose cell check throws is skipped and stays on the page.
                        try
                        {
                            if (shape.CellExists[ZenvoNia.Dto.AbstractMacroDto.ASSOCITED_ID,
                                (short)Microsoft.Office.Interop.Visio.VisExistsFlags.visExistsAnywhere] == (short)
                                    Microsoft.Office.Interop.Visio.VisBoolean.visTrue)
                            {
                                removing.Add(shape.ID);
                            }
                        }
                        catch
                        {
                        }
                    }
                    foreach (int shapeid in removing)
                    {
                        // Deleting one shape can make a later ItemFromID throw. An exception there
                        // leaves the loop, but the finally block still closes the scope.
                        DeleteShape(page.Shapes.ItemFromID[shapeid]);
                    }
                }
            }
            finally
            {
                // Passing true commits the scope, so deletions made before any exception are kept
                // as one undoable step.
                document.Application.EndUndoScope(undoScope, true);
            }
        }

        /// <summary>
        /// Forces the delete-lock cell to the unlock formula before deleting, so a locked shape can
        /// still be removed.
        /// </summary>
        public static void DeleteShape(Microsoft.Office.Interop.Visio.Shape shape)
        {
            shape.CellsSRC[(short)Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionObject,
                          (short)Microsoft.Office.Interop.Visio.VisRowIndices.visRowLock,
                          (short)Microsoft.Office.Interop.Visio.VisCellIndices.visLockDelete].FormulaForceU = ZenvoNia.Dto.AbstractMacroDto.CELL_UNLOCK;
            shape.Delete();
        }
    }

    /// <summary>
    /// Accumulates one element's data across its flag nodes. Content grows with each node, while
    /// Action, ShapeId and PageId keep the last node's values.
    /// </summary>
    internal class LinkTarget
    {
        public string Action;
        public string SourceKey;
        public string ShapeId;
        public string PageId;
        public string Content;
    }
}
