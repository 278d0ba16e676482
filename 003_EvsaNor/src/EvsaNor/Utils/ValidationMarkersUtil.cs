/*
 * Turns validation log entries from an XML response into marker shapes attached to the matching
 * Visio shapes. InjectMarkers first clears old markers. It then groups log entries by ElementId,
 * keeping the highest severity and joining the messages, and passes each group to InjectMarker.
 * InjectMarker gives the target shape a named connection point and drops a locked marker whose pin
 * formulas follow that point. RemoveMarkers recognises markers by their Prop.ValidationMarker cell
 * and deletes them in one undo scope.
 */
using System;
using ZenvoNia.Models;
using Visio = Microsoft.Office.Interop.Visio;
using System.Xml;
using System.Collections.Generic;

namespace EvsaNor.Utils
{
    using Configuration = ZenvoNia.Models.Configuration;

    class ValidationMarkersUtil
    {
        public static void InjectMarkers(Configuration configuration, Visio.Document document, XmlDocument response)
        {
            // Clearing first makes repeated runs replace markers instead of stacking them.
            RemoveMarkers(document);

            var nsmgr = new XmlNamespaceManager(response.NameTable);
            nsmgr.AddNamespace("log", "http://log.webservice.peldabex.com");

            // Keyed by ElementId, so several log entries for one element produce a single marker.
            Dictionary<string, GroupedEntry> map = new Dictionary<string, GroupedEntry>();
            
            XmlNodeList logEntries = response.SelectNodes("//log:LogEntry", nsmgr);
            foreach (XmlNode logEntry in logEntries)
            {              
                if (logEntry.Attributes.GetNamedItem("ElementId") != null)
                {
                    string id = logEntry.Attributes.GetNamedItem("ElementId").Value;
                    if (id != null && !(id.Equals("")))
                    {
                        // The result is read as page ID at index 0 and shape ID at index 1; null
                        // skips the entry.
                        string[] v = VisioMacroUtil.ToVisioId(document, id);
                        if (v != null)
                        {
                            string pageId = v[0];
                            string shapeId = v[1];

                            string severity = logEntry.Attributes.GetNamedItem("Severity").Value;
                            string message = logEntry.SelectSingleNode("log:Message/text()", nsmgr).Value;

                            GroupedEntry gentry = null;
                            if (map.ContainsKey(id))
                            {
                                gentry = map[id];
                            }
                            if (gentry == null)
                            {
                                gentry = new GroupedEntry();
                                map[id] = gentry;
                            }
                            // Error always replaces the held value, Warning replaces anything but
                            // Error, and other values are kept only when nothing is set yet; Info,
                            // Warning, Info ends as Warning.
                            if ("Error".Equals(severity))
                            {
                                gentry.severity = severity;
                            }
                            else if ("Warning".Equals(severity) && !"Error".Equals(gentry.severity))
                            {
                                gentry.severity = severity;
                            }
                            else if (gentry.severity == null)
                            {
                                gentry.severity = severity;
                            }
                            gentry.id = id;
                            gentry.shapeId = shapeId;
                            gentry.pageId = pageId;
                            // A null tooltip concatenates as empty; each message gets a blank-line
                            // separator, and the trailing one is trimmed before injection.
                            gentry.tooltip = gentry.tooltip + message + "\r\n\r\n";
                        }
                    }
                }
            }

            foreach (KeyValuePair<string, GroupedEntry> pair in map)
            {
                GroupedEntry gentry = (GroupedEntry)pair.Value;
                InjectMarker(gentry.id, configuration, document, gentry.pageId, gentry.shapeId, gentry.tooltip.TrimEnd(new char[] { '\r', '\n' }), gentry.severity);
            }
            document.Application.ActiveWindow.DeselectAll();
        }

        /// <summary>
        /// Each page is made the active window's page because the marker is dropped onto
        /// ActiveWindow.PageAsObj; the page active on entry is restored at the end.
        /// </summary>
        private static void InjectMarker(string id, Configuration configuration, Visio.Document document, string pageId, string shapeId, string tooltip, string severity)
        {
            tooltip = ValidationMarkersUtil.StripTagsCharArray(tooltip);

            Visio.Page page = document.Application.ActivePage;
            foreach (Visio.Page visioPage in document.Pages)
            {
                document.Application.ActiveWindow.Page = visioPage;

                if (shapeId != null && pageId != null)
                {
                    // Both IDs are compared as parsed numbers, so a pageId of "07" still matches
                    // page 7.
                    if (visioPage.ID.ToString().Equals(long.Parse(pageId).ToString()))
                    {
                        // Any failure here, such as an unknown shape ID or a missing master, is
                        // swallowed and leaves the element without a marker.
                        try
                        {
                            Visio.Shape shape = visioPage.Shapes.get_ItemFromID((int)long.Parse(shapeId));

                            // The connection point is added only once per shape, since
                            // RemoveMarkers deletes marker shapes but leaves this row in place.
                            if (shape.get_CellExists("Connections.validation_marker", 0) == 0)
                            {
                                if (shape.get_SectionExists((short)Visio.VisSectionIndices.visSectionConnectionPts, (short)Visio.VisExistsFlags.visExistsAnywhere) == 0) {
                                    shape.AddSection((short)Visio.VisSectionIndices.visSectionConnectionPts);
                                }
                                short row = shape.AddRow((short)Visio.VisSectionIndices.visSectionConnectionPts, (short)Visio.VisRowIndices.visRowLast, (short)Visio.VisRowTags.visTagDefault);
                                shape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionConnectionPts, row, (short)Visio.VisCellIndices.visCnnctX).RowNameU = "validation_marker";

                                // OneD is -1 for one-dimensional shapes: the point copies row 0
                                // when section 7 has more than two rows (the new one included),
                                // otherwise it sits at the centre. Two-dimensional shapes get it
                                // at full width and height.
                                if (shape.OneD == -1)
                                {
                                    if (shape.get_Section(7).Count > 2)
                                    {
                                        int last = 0;
                                        shape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionConnectionPts, row, 0).FormulaU = shape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionConnectionPts, (short)last, 0).FormulaU;
                                        shape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionConnectionPts, row, 1).FormulaU = shape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionConnectionPts, (short)last, 1).FormulaU;
                                    }
                                    else
                                    {
                                        shape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionConnectionPts, row, 0).FormulaU = "Width*0.5";
                                        shape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionConnectionPts, row, 1).FormulaU = "Height*0.5";
                                    }
                                } 
                                else
                                {
                                    shape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionConnectionPts, row, 0).FormulaU = "Width*1";
                                    shape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionConnectionPts, row, 1).FormulaU = "Height*1";
                                }
                            }

                            // Dropped at the page origin; the PinX and PinY formulas below set the
                            // real position.
                            Visio.Shape piShape = document.Application.ActiveWindow.PageAsObj.Drop(document.Application.ActiveDocument.Masters["Validation Marker"], 0.0, 0.0);
                            piShape.get_CellsU("Width").FormulaU = "0.1665 in";
                            piShape.get_CellsU("Height").FormulaU = "0.1665 in";
                            piShape.get_CellsU("Prop.MarkerType").FormulaU = "\"" + severity + "\"";

                            // Locks position, size, rotation and text so the marker cannot be
                            // dragged or edited away from its shape.
                            piShape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionObject, (short)Visio.VisRowIndices.visRowLock, (short)Visio.VisCellIndices.visLockMoveX).FormulaU = "1";
                            piShape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionObject, (short)Visio.VisRowIndices.visRowLock, (short)Visio.VisCellIndices.visLockMoveY).FormulaU = "1";
                            piShape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionObject, (short)Visio.VisRowIndices.visRowLock, (short)Visio.VisCellIndices.visLockWidth).FormulaU = "1";
                            piShape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionObject, (short)Visio.VisRowIndices.visRowLock, (short)Visio.VisCellIndices.visLockHeight).FormulaU = "1";
                            piShape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionObject, (short)Visio.VisRowIndices.visRowLock, (short)Visio.VisCellIndices.visLockRotate).FormulaU = "1";
                            piShape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionObject, (short)Visio.VisRowIndices.visRowLock, (short)Visio.VisCellIndices.visLockTextEdit).FormulaU = "1";


                            // Holds the target shape's ID; the presence of this cell is what
                            // RemoveMarkers uses to find markers.
                            piShape.get_CellsU("Prop.ValidationMarker").FormulaU = "" + shape.ID;
                            // LOCTOPAR maps the target's validation_marker point to the page, the
                            // EventXFMod references recalculate the pin when either shape moves,
                            // and GUARD protects the formula.
                            piShape.get_CellsU("PinX").FormulaU = "GUARD(PNTX(LOCTOPAR(PNT(" + shape.NameID + "!Connections.validation_marker.X," + shape.NameID + "!Connections.validation_marker.X),"+shape.NameID+"!EventXFMod,EventXFMod))) + 0 in";
                            piShape.get_CellsU("PinY").FormulaU = "GUARD(PNTY(LOCTOPAR(PNT(" + shape.NameID + "!Connections.validation_marker.Y," + shape.NameID + "!Connections.validation_marker.Y)," + shape.NameID + "!EventXFMod,EventXFMod))) + 0 in";
                            
                            // Embedded quotes are doubled to keep the tooltip a valid ShapeSheet
                            // string literal.
                            piShape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionObject, (short)Visio.VisRowIndices.visRowMisc, (short)Visio.VisCellIndices.visComment).FormulaU = "\"" + tooltip.Replace("\"", "\"\"") + "\"";

                            // Double-clicking queues a marker event whose string carries the
                            // ElementId after the ShowLogEntry- prefix.
                            piShape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionObject, (short)Visio.VisRowIndices.visRowEvent, (short)Visio.VisCellIndices.visEvtCellDblClick).FormulaU = "QUEUEMARKEREVENT(\"ShowLogEntry-" + id + "\")";

                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            document.Application.ActiveWindow.Page = page;
        }

        /// <summary>
        /// Drops every character from '&lt;' through the next '&gt;', so "a &lt;b&gt;bold&lt;/b&gt;
        /// c" becomes "a bold c"; an unclosed '&lt;' drops the rest of the input. The buffer
        /// matches the input length because output can only be shorter.
        /// </summary>
        public static string StripTagsCharArray(string source)
        {
            char[] array = new char[source.Length];
            int arrayIndex = 0;
            bool inside = false;

            for (int i = 0; i < source.Length; i++)
            {
                char let = source[i];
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

        public static void RemoveMarkers(Visio.Document document)
        {
            // All deletions form one undo step; ending the scope with true in finally commits it
            // even if a deletion throws.
            int undoScope = document.Application.BeginUndoScope("Remove Validation Markers");
            try
            {
                foreach (Visio.Page page in document.Pages)
                {
                    // IDs are gathered first and deleted afterwards so the Shapes collection is
                    // not modified while enumerated.
                    List<int> toDelete = new List<int>();

                    foreach (Visio.Shape shape in page.Shapes)
                    {
                        try
                        {
                            // CellExists returns -1 for true; shapes that throw while probed are
                            // skipped.
                            if (shape.get_CellExists("Prop.ValidationMarker", 0) == -1)
                            {
                                toDelete.Add(shape.ID);
                            }
                        }
                        catch { }
                    }

                    foreach (int id in toDelete)
                    {
                        Visio.Shape shape = page.Shapes.get_ItemFromID(id);
                        DeleteMarkerShape(shape);
                    }
                }
            }
            finally
            {
                document.Application.EndUndoScope(undoScope, true);
            }
        }

        public static void DeleteMarkerShape(Visio.Shape markerShape)
        {
            // FormulaForceU writes even a guarded cell, clearing a delete lock that would block
            // Delete.
            markerShape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionObject, (short)Visio.VisRowIndices.visRowLock, (short)Visio.VisCellIndices.visLockDelete).FormulaForceU = "0";
            markerShape.Delete();
        }
    }
}
