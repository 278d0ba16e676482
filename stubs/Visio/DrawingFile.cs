// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// The stand-in's own drawing file: JSON, whatever the file name's extension (a real .vsdx cannot
// be read). A stencil is the same without "pages".
//
// {
//   "format": "VisioStandIn drawing", "version": 1,
//   "documentSheet": { "cells": { "User.Version": "\"1.0\"" } },
//   "masters": {
//     "<master NameU>": { "name": "<Name, if not the NameU>", "oneD": false, "text": "",
//                         "cells": { "Width": "1 in", "Prop.Id": "\"\"" }, "shapes": [ <sub-shapes> ] }
//   },
//   "pages": [
//     { "id": 0, "name": "Page-1", "nameU": "Page-1", "pageSheet": { "cells": { "PageWidth": "8.5 in" } },
//       "shapes": [
//         { "id": 1, "name": "Task", "nameU": "Task", "master": "<master NameU>", "oneD": false,
//           "text": "Check order", "cells": { "PinX": "2 in", "Prop.Id": "\"_1\"" }, "shapes": [ ] } ] } ]
// }
//
// "cells" maps a cell name (CellNames: "PinX", "Prop.Id", "Prop.Id.Prompt", "Geometry1.X1", a
// hidden-string name, ...) or "SRC(section,row,column)" to its formula; "" keeps an empty row. An
// instance of a master lists only its own (local) cells: it inherits the rest from the master when
// read. Sub-shapes list all their cells. Shape and page IDs, names and the order of rows are kept.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VisioStandIn
{
    internal static class DrawingFile
    {
        public const string FormatName = "VisioStandIn drawing";

        public static JObject Read(string path)
        {
            try
            {
                return JObject.Parse(File.ReadAllText(path));
            }
            catch (JsonException error)
            {
                throw new InvalidDataException(path + " is no drawing of the Visio stand-in (a JSON file of pages, shapes and cells): " + error.Message, error);
            }
        }

        public static bool IsStencil(JObject content)
        {
            return content["pages"] == null;
        }

        /// <summary>
        /// Fills an empty document: masters, DocumentSheet, pages and shapes.
        /// </summary>
        public static void Load(JObject content, VisioDocument document)
        {
            LoadMasters(content, document);
            JObject documentSheet = content["documentSheet"] as JObject;
            if (documentSheet != null)
            {
                LoadCells(documentSheet["cells"] as JObject, document.HostDocumentSheet.Sheet);
            }
            foreach (JObject pageContent in (content["pages"] as JArray ?? new JArray()).OfType<JObject>())
            {
                VisioPage page = document.HostPages.AddPage((string)pageContent["name"], (string)pageContent["nameU"], (int?)pageContent["id"] ?? 0);
                JObject pageSheet = pageContent["pageSheet"] as JObject;
                if (pageSheet != null)
                {
                    LoadCells(pageSheet["cells"] as JObject, page.HostPageSheet.Sheet);
                }
                foreach (JObject shapeContent in (pageContent["shapes"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    LoadShape(shapeContent, document, page, null, page, page.HostShapes, true);
                }
            }
        }

        /// <summary>
        /// Adds the masters of a drawing or stencil file to a document's stencil.
        /// </summary>
        public static void LoadMasters(JObject content, VisioDocument document)
        {
            JObject masters = content["masters"] as JObject;
            if (masters == null)
            {
                return;
            }
            foreach (JProperty entry in masters.Properties())
            {
                JObject definition = entry.Value as JObject ?? new JObject();
                VisioMaster master = new VisioMaster(document, (string)definition["name"] ?? entry.Name, entry.Name, (bool?)definition["oneD"] ?? false);
                VisioShape shape = master.MasterShape;
                shape.LoadText((string)definition["text"]);
                LoadCells(definition["cells"] as JObject, shape.Sheet);
                foreach (JObject member in (definition["shapes"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    LoadShape(member, document, null, master, shape, shape.SubShapes, false);
                }
                document.HostMasters.Add(master);
            }
        }

        public static void Save(VisioDocument document, string path)
        {
            File.WriteAllText(path, ToJson(document).ToString(Formatting.Indented));
        }

        public static JObject ToJson(VisioDocument document)
        {
            JObject content = new JObject();
            content["format"] = FormatName;
            content["version"] = 1;
            content["documentSheet"] = new JObject(new JProperty("cells", CellsToJson(document.HostDocumentSheet, true)));
            JObject masters = new JObject();
            foreach (VisioMaster master in document.HostMasters.Items)
            {
                VisioShape shape = master.MasterShape;
                JObject definition = new JObject();
                if (master.Name != master.NameU)
                {
                    definition["name"] = master.Name;
                }
                definition["oneD"] = shape.Kind == SheetKind.Shape1D;
                definition["text"] = shape.Text;
                definition["cells"] = CellsToJson(shape, true);
                definition["shapes"] = new JArray(shape.SubShapes.Items.Select(s => ShapeToJson(s, false)));
                masters[master.NameU] = definition;
            }
            content["masters"] = masters;
            if (!document.IsStencil)
            {
                content["pages"] = new JArray(document.HostPages.Items.Select(page => new JObject(
                    new JProperty("id", page.ID),
                    new JProperty("name", page.Name),
                    new JProperty("nameU", page.NameU),
                    new JProperty("pageSheet", new JObject(new JProperty("cells", CellsToJson(page.HostPageSheet, true)))),
                    new JProperty("shapes", new JArray(page.HostShapes.Items.Select(s => ShapeToJson(s, true)))))));
            }
            return content;
        }

        private static JObject ShapeToJson(VisioShape shape, bool topLevel)
        {
            JObject content = new JObject();
            content["id"] = shape.ID;
            if (shape.OwnName != null)
            {
                content["name"] = shape.OwnName;
            }
            if (shape.OwnNameU != null)
            {
                content["nameU"] = shape.OwnNameU;
            }
            bool instance = topLevel && shape.HostMaster != null;
            if (instance)
            {
                content["master"] = shape.HostMaster.NameU;
            }
            if (shape.Kind == SheetKind.Shape1D)
            {
                content["oneD"] = true;
            }
            content["text"] = shape.Text;
            content["cells"] = CellsToJson(shape, !instance);
            content["shapes"] = new JArray(shape.SubShapes.Items.Select(s => ShapeToJson(s, false)));
            return content;
        }

        private static JObject CellsToJson(VisioShape shape, bool inheritedToo)
        {
            JObject cells = new JObject();
            foreach (VisioCell cell in shape.Sheet.Cells)
            {
                if (!(cell.IsLocal || inheritedToo) || (cell.StoredFormula == null && !cell.OwnerRow.IsLocal))
                {
                    continue;
                }
                string name = cell.Name;
                if (name.Length == 0 || shape.Sheet.Find(name, false) != cell)
                {
                    name = CellNames.SrcName(cell.Section, cell.Row, cell.Column);
                }
                cells[name] = cell.FormulaU;
            }
            return cells;
        }

        private static void LoadShape(JObject content, VisioDocument document, VisioPage page, VisioMaster ownerMaster, object parent, VisioShapes target, bool topLevel)
        {
            string masterName = (string)content["master"];
            VisioMaster master = null;
            if (topLevel && masterName != null)
            {
                master = document.HostMasters.Find(masterName);
                if (master == null)
                {
                    throw new InvalidDataException("A shape refers to the master " + masterName + ", which the file does not hold.");
                }
            }
            bool oneD = (bool?)content["oneD"] ?? (master != null && master.MasterShape.Kind == SheetKind.Shape1D);
            int wantedId = (int?)content["id"] ?? 0;
            int id = page != null ? page.TakeShapeId(wantedId) : ownerMaster.TakeShapeId(wantedId);
            VisioShape shape = new VisioShape(document, page, ownerMaster, parent, id, oneD ? SheetKind.Shape1D : SheetKind.Shape2D, master);
            if (master != null)
            {
                shape.Sheet.CopyFrom(master.MasterShape.Sheet, false);
                shape.LoadText(master.MasterShape.Text);
            }
            shape.SetNames((string)content["name"], (string)content["nameU"]);
            if (content["text"] != null)
            {
                shape.LoadText((string)content["text"]);
            }
            LoadCells(content["cells"] as JObject, shape.Sheet);
            JArray members = content["shapes"] as JArray;
            if (members == null && master != null)
            {
                foreach (VisioShape member in master.MasterShape.SubShapes.Items)
                {
                    VisioShape copy = ShapeCopier.Copy(member, document, page, ownerMaster, shape, null, false);
                    copy.SetNames(member.OwnName, member.OwnNameU);
                    shape.SubShapes.Add(copy);
                }
            }
            foreach (JObject member in (members ?? new JArray()).OfType<JObject>())
            {
                LoadShape(member, document, page, ownerMaster, shape, shape.SubShapes, false);
            }
            target.Add(shape);
        }

        private static void LoadCells(JObject cells, ShapeSheet sheet)
        {
            if (cells == null)
            {
                return;
            }
            foreach (JProperty cell in cells.Properties())
            {
                VisioCell target = sheet.Find(cell.Name, true);
                target.Load(cell.Value.Type == JTokenType.Null ? null : cell.Value.ToString(), true);
            }
        }
    }
}
