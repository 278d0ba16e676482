using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;
using ActiveXHosts;
using EvsaNor.BpmnImportExport.BpmnImportExport;
using EvsaNor.BpmnImportExport.Container;
using EvsaNor.BpmnImportExport.Export;
using EvsaNor.Forms;
using EvsaNor.Models;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;
using VisioStandIn;
using Xunit;

namespace EvsaNor.Tests
{
    /// <summary>
    /// BPMN export and import, and the import/export round trip. The export runs from the ribbon's
    /// ExportToBpmn; the export and the import are cut (shape cache, hidden names called by reflection): their
    /// steps after each cut run here on the in-process Visio stand-in that CommentsTests loads
    /// (one Connect per process), through the add-in's own (internal) classes.
    /// </summary>
    public class BpmnImportExportTests
    {
        private const string Start = "DecodedString126", Task = "DecodedString131", End = "DecodedString124", Flow = "DecodedString424", Pool = "DecodedString116";
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Assembly AddIn = typeof(BpmnExportAction).Assembly;

        [Fact]
        public void ExportOfADrawingNotOfTheAddInShowsTheUpgradeMessageAndWritesNoFile()
        {
            using (AddInSession session = new AddInSession())
            {
                string output = session.RunVisio("--page-call LoginWithAuthToken alice --new --drop " + Start + " 1 2 --drop " + Task + " 3 2 "
                    + "--ribbon-call ExportToBpmn ExportToBpmn \"\"");

                Assert.Contains("marker queued #", output);
                Assert.Contains("This document must be upgraded to version 5.0.3 before it can be exported to BPMN; its version is 0.0.", output);
                Assert.DoesNotContain("'Save As'", output);
                Assert.Empty(Directory.GetFiles(session.Profile, "*.json"));
            }
        }

        [Fact]
        public void ExportOfAnAddInDrawingRunsPastTheShapeCache()
        {
            Exception error = InVisio(app =>
            {
                Drawing(app);
                // the upgrade check passes; the worker's exporter then fills the shape cache
                return Record(() => new BpmnExportAction().GetBpmnOfCurrentDoc());
            });

            Assert.Equal("The BPMN export has failed.", error.Message);
            Assert.IsType<Microsoft.CSharp.RuntimeBinder.RuntimeBinderException>(error.InnerException);
            Assert.DoesNotContain("CacheManager", error.InnerException.StackTrace);
        }

        [Fact]
        public void FlowBecomesOutgoingOfItsSourceAndIncomingOfItsTarget()
        {
            // what Export reaches through GetMethod(DecodedString217) (cut): CompleteIncomingOutgoing
            JObject page = JObject.Parse(@"{ ""resourceId"": ""page"", ""childShapes"": [
                { ""resourceId"": ""s"", ""DecodedString225"": [], ""DecodedString224"": [] },
                { ""resourceId"": ""t"", ""DecodedString225"": [], ""DecodedString224"": [] } ],
              ""DecodedString216"": [ { ""DecodedString210"": { ""DecodedString209"": ""sequenceFlow"" }, ""DecodedString215"": ""f"",
                ""DecodedString239"": { ""DecodedString215"": ""s"" }, ""DecodedString240"": { ""DecodedString215"": ""t"" } } ] }");

            Call(Blank("EvsaNor.BpmnImportExport.Export.BpmnJsonExportPage"), "CompleteIncomingOutgoing", page, page);

            Assert.Equal("[{\"DecodedString215\":\"f\"}]|[]", page["childShapes"][0]["DecodedString225"].ToString(Newtonsoft.Json.Formatting.None) + "|" + page["childShapes"][0]["DecodedString224"]);
            Assert.Equal("[]|[{\"DecodedString215\":\"f\"}]", page["childShapes"][1]["DecodedString225"] + "|" + page["childShapes"][1]["DecodedString224"].ToString(Newtonsoft.Json.Formatting.None));
        }

        [Fact]
        public void BoundsAreInPixelsFromThePageTopAndAChildsAreRelativeToItsContainer()
        {
            string[] bounds = InVisio(app =>
            {
                object exporter = Blank("EvsaNor.BpmnImportExport.Export.BpmnJsonExportPage");
                exporter.GetType().GetField("_maxHeight", Members).SetValue(exporter, 11.0);
                IContainerService relations = (IContainerService)Activator.CreateInstance(AddIn.GetType("BpmnImport.ShapeRelationProvider"), true);
                VisioShapeExportWrapper pool = new VisioShapeExportWrapper("Page-1", Cached(Pool, 4, 8, 6, 2), relations);
                VisioShapeExportWrapper task = new VisioShapeExportWrapper("Page-1", Cached(Task, 3, 8, 1, 0.5), relations) { Parent = pool };
                MethodInfo getBounds = exporter.GetType().GetMethod("GetBounds", Members, null, new[] { typeof(VisioShapeExportWrapper) }, null);
                return new[] { pool, task }.Select(shape => ((JObject)getBounds.Invoke(exporter, new object[] { shape })).ToString(Newtonsoft.Json.Formatting.None)).ToArray();
            });

            Assert.Equal("{\"upperLeft\":{\"x\":92.0,\"y\":184.0},\"lowerRight\":{\"x\":644.0,\"y\":368.0}}", bounds[0]);
            Assert.Equal("{\"upperLeft\":{\"x\":138.0,\"y\":69.0},\"lowerRight\":{\"x\":230.0,\"y\":115.0}}", bounds[1]);
        }

        [Fact]
        public void RelationsAreReadFromTheShapesRelationshipsFormula()
        {
            object relations = Activator.CreateInstance(AddIn.GetType("BpmnImport.ShapeRelationProvider"), true);
            ShapeCached lane = new ShapeCached { PropRelationships = "pVgA'Task'gA'End'gA)pWgA'Pool'gA)" };

            Assert.Equal(new[] { "Task", "End" }, (HashSet<string>)Call(relations, "GetRelatedShapeByPropertyString", lane, Relation.Child));
            Assert.Equal(new[] { "Pool" }, (HashSet<string>)Call(relations, "GetRelatedShapeByPropertyString", lane, Relation.OnTheLine));
            Assert.Empty((HashSet<string>)Call(relations, "GetRelatedShapeByPropertyString", lane, Relation.Parent));
        }

        [Fact]
        public void ImportNamesThePageAndDropsThePoolFromItsMasterAtItsBoundsUpToTheCut()
        {
            string[] result = InVisio(app =>
            {
                Document stencil = Stencil(app);
                app.Documents.Add(string.Empty);
                Cell(app.ActivePage.PageSheet, "User.visPageSysPropsIcon", "\"\"");
                JObject json = JObject.Parse(Model);
                object page = Activator.CreateInstance(AddIn.GetType("EvsaNor.BpmnImportExport.Import.BpmnJsonImportPage"), Members, null,
                    new object[] { app.ActivePage, json["DecodedString219"][0], stencil, true, new ProgressForm(9, "Import BPMN"), null }, null);
                // Import names the page, drops the pool, then stops at a dynamic member the model lacks under the hidden names (cut)
                Exception cut = Record(() => Call(page, "Import"));
                List<string> shapes = new List<string>();
                foreach (Shape shape in app.ActivePage.Shapes)
                {
                    shapes.Add((shape.Master == null ? "-" : shape.Master.NameU) + "@" + shape.get_CellsU("PinX").ResultIU + "," + shape.get_CellsU("PinY").ResultIU);
                }
                return new[] { app.ActivePage.Name, cut == null ? "" : (cut.InnerException ?? cut).Message, string.Join(";", shapes) };
            });

            Assert.Equal("Imported", result[0]);
            Assert.StartsWith(Pool + "@4.5,5.5", result[2]);
        }

        [Fact]
        public void RoundTripImportsEachJsonFileOfTheFolderAndSkipsTheOneThatIsNotJson()
        {
            using (AddInSession session = new AddInSession())
            {
                // the folder the round trip's folder dialog proposes (a relative name under Mono)
                string folder = Path.Combine(session.Profile, @"C:\Users\tester\Desktop\bpmn_model_test");
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "a.json"), Model);
                File.WriteAllText(Path.Combine(folder, "b.json"), Model);
                File.WriteAllText(Path.Combine(folder, "c.json"), "<definitions />");
                File.WriteAllText(Path.Combine(session.Profile, "Collaboration.vss"), StencilJson());
                File.WriteAllText(Path.Combine(session.Profile, "BPMN.vst"), "{ \"format\": \"VisioStandIn drawing\", \"version\": 1, \"documentSheet\": { \"cells\": { \"Prop.JsonObject\": \"\" } }, \"pages\": [] }");

                string output = session.RunVisio("--window-answer ok --new --ribbon-call TestBpmnImportExport TestBpmnImportExport \"\"");

                Assert.Contains(" from BPMN.vst", output);
                Assert.Contains("add-in window: TestBpmnImportExportWindow", output);
                Assert.Equal(new[] { "a.json.Import", "b.json.Import" }, Directory.GetFiles(folder, "*.Import").Select(Path.GetFileName).OrderBy(f => f));
                Assert.Equal(Model, File.ReadAllText(Path.Combine(folder, "a.json.Import")));
                Assert.Empty(Directory.GetFiles(folder, "*.Export"));
            }
        }

        [Fact]
        public void RoundTripComparisonReportsAChangedValueInAnArrayOfPlainValues()
        {
            Assert.Contains("Main:b Changed:c", JsonCompare.DoCompare("{ \"tags\": [ \"a\", \"b\" ] }", "{ \"tags\": [ \"a\", \"c\" ] }"));
        }

        [Fact]
        public void MasterIsChosenByTheShapesStencil()
        {
            string[] masters = InVisio(app => new[] { "DecodedString454", "DecodedString450", "DecodedString524", "DecodedString547", "DecodedString504" }
                .Select(id => (object)Call(Call(Blank("ActiveXHosts.DynamicMasterMapping"), "Instance"), "GetMapByBpmnShape",
                    JObject.Parse("{ \"DecodedString210\": { \"DecodedString209\": \"" + id + "\" } }")))
                .Select(map => ((IList<string>)map.GetType().GetProperty("VisioMasterIds").GetValue(map))[0])
                .ToArray());

            Assert.Equal(new[] { Start, Task, End, Flow, Pool }, masters);
        }

        [Fact]
        public void PropertySubstitutionWritesTheBpmnValueQuotedIntoTheCell()
        {
            string[] formulas = InVisio(app =>
            {
                app.Documents.Add(string.Empty);
                Shape task = Drop(app, Task, 3, 2);
                Cell(task, "Prop.Documentation", "\"\"");
                object map = Activator.CreateInstance(AddIn.GetType("EvsaNor.BpmnImportExport.Mapper.PropertySubsitution"), true);
                map.GetType().GetProperty("BpmnPropName").SetValue(map, "properties.documentation");
                map.GetType().GetProperty("VisioCellName").SetValue(map, "Prop.Documentation");
                Call(map, "SetCellValue", task, JObject.Parse("{ \"properties\": { \"documentation\": \"Note\" } }"));
                string written = task.get_CellsU("Prop.Documentation").FormulaU;
                Call(map, "SetCellValue", task, JObject.Parse("{ \"properties\": { } }"));
                return new[] { written, task.get_CellsU("Prop.Documentation").FormulaU };
            });

            Assert.Equal(new[] { "DecodedString185NoteDecodedString185", "DecodedString185DecodedString185" }, formulas);
        }

        [Fact]
        public void BoundsBecomeVisioInchesAndTheImportMirrorsYAcrossThePageHeight()
        {
            VisioShapePosition position = BpmnJsonHelper.GetPositions(JObject.Parse(Node("task", "DecodedString450", 138, 690, 92, 69)));
            object page = Blank("EvsaNor.BpmnImportExport.Import.BpmnJsonImportPage");
            JObject json = JObject.Parse(@"{ ""Geometry"": { ""Position"": { ""Y"": 0 }, ""LabelPosition"": { ""Y"": 10 } }, ""Data"": { ""Type"": """" },
                ""Elements"": [ { ""Geometry"": { ""Position"": { ""Y"": 100 }, ""LabelPosition"": { ""Y"": 120 } }, ""Data"": { ""Type"": ""sequenceFlow"" },
                  ""Waypoints"": [ { ""Y"": 100 }, { ""Y"": 300 } ] } ] }");
            page.GetType().GetProperty("JsonPage", Members).SetValue(page, json);
            page.GetType().GetField("_maxHeight", Members).SetValue(page, 736.0);
            Call(page, "MirrorY", new object[] { null });

            Assert.Equal(new[] { 2, 7.125, 1, 0.75 }, new[] { position.X, position.Y, position.Width, position.Height });
            Assert.Equal("736 726 636 616 636 436", string.Join(" ", new[] { json["Geometry"]["Position"]["Y"], json["Geometry"]["LabelPosition"]["Y"],
                json["Elements"][0]["Geometry"]["Position"]["Y"], json["Elements"][0]["Geometry"]["LabelPosition"]["Y"],
                json["Elements"][0]["Waypoints"][0]["Y"], json["Elements"][0]["Waypoints"][1]["Y"] }.Select(y => (double)y)));
        }

        /// <summary>
        /// A BPMN json node as the importer reads it: its stencil id (DecodedString210/209), its
        /// bounds in pixels (92 to the inch) with y upwards as Visio's, relative to its parent.
        /// </summary>
        private static string Node(string id, string stencil, double x, double top, double width, double height, string children = "")
        {
            return "{ \"id\": \"" + id + "\", \"resourceId\": \"" + id + "\", \"DecodedString210\": { \"DecodedString209\": \"" + stencil + "\" }, "
                + "\"properties\": { \"name\": \"" + id + "\" }, \"bounds\": { \"upperLeft\": { \"x\": " + x + ", \"y\": " + top + " }, "
                + "\"lowerRight\": { \"x\": " + (x + width) + ", \"y\": " + (top - height) + " } }, \"childShapes\": [" + children + "] }";
        }

        private static string Edge(string id, string from, string to)
        {
            return "{ \"id\": \"" + id + "\", \"resourceId\": \"" + id + "\", \"DecodedString210\": { \"DecodedString209\": \"DecodedString547\" }, \"properties\": { \"name\": \"\" }, "
                + "\"DecodedString239\": { \"DecodedString215\": \"" + from + "\" }, \"DecodedString240\": { \"DecodedString215\": \"" + to + "\" }, \"DecodedString266\": [] }";
        }

        // One pool with two lanes, five nodes, four edges; page height (MaxHeight) 736 pixels = 8 in.
        private static readonly string Model = "{ \"DecodedString281\": { }, \"DecodedString219\": [ { \"id\": \"p1\", \"DecodedString213\": { \"name\": \"Imported\" }, "
            + "\"BPMNExtensions\": { \"BPSimData\": { \"MaxHeight\": 736 } }, \"Geometry\": { \"Position\": { \"Y\": 0 }, \"LabelPosition\": { \"Y\": 0 } }, \"Data\": { \"Type\": \"\" }, "
            + "\"bounds\": { \"upperLeft\": { \"x\": 0, \"y\": 0 }, \"lowerRight\": { \"x\": 920, \"y\": 736 } }, "
            + "\"DecodedString216\": [" + Edge("e1", "start", "task1") + "," + Edge("e2", "task1", "task2") + "," + Edge("e3", "task2", "task3") + "," + Edge("e4", "task3", "end") + "], "
            + "\"childShapes\": [" + Node("pool", "DecodedString504", 46, 690, 736, 368,
                Node("lane1", "DecodedString504", 30, 0, 706, 184, Node("start", "DecodedString454", 50, -80, 28, 28) + "," + Node("task1", "DecodedString450", 150, -60, 92, 69)
                    + "," + Node("task2", "DecodedString450", 300, -60, 92, 69))
                + "," + Node("lane2", "DecodedString504", 30, -184, 706, 184, Node("task3", "DecodedString450", 300, -60, 92, 69) + "," + Node("end", "DecodedString524", 450, -80, 28, 28)))
            + "] } ] }";

        /// <summary>
        /// The add-in's stencil Collaboration.vss: the stand-in's masters, which keep their BPMN
        /// json in Prop.JsonObject as the add-in's masters do.
        /// </summary>
        private static string StencilJson()
        {
            JObject stencil = JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(VisioApplication).Assembly.Location), "BpmnStencil.json")));
            foreach (JProperty master in stencil["masters"])
            {
                master.Value["cells"]["Prop.JsonObject"] = string.Empty;
            }
            return stencil.ToString();
        }

        private static Document Stencil(Application app)
        {
            string folder = Path.Combine(Path.GetTempPath(), "bpmn-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Collaboration.vss"), StencilJson());
            return app.Documents.Open(Path.Combine(folder, "Collaboration.vss"));
        }

        /// <summary>
        /// An add-in drawing (at the add-in's document version): start, task and end joined by two
        /// sequence flows.
        /// </summary>
        private static void Drawing(Application app)
        {
            Document document = app.Documents.Add(string.Empty);
            Cell(document.DocumentSheet, "Prop.Document_VisioVersion", "\"5.0.3;5.0.3\"");
            Shape start = Drop(app, Start, 1, 2), task = Drop(app, Task, 3, 2), end = Drop(app, End, 5, 2);
            Glue(Drop(app, Flow, 0, 0), start, task);
            Glue(Drop(app, Flow, 0, 0), task, end);
        }

        private static ShapeCached Cached(string master, double pinX, double pinY, double width, double height)
        {
            return new ShapeCached { NameU = master, PageName = "Page-1", MasterName = master, HasMaster = true, PropRelationships = string.Empty,
                PropPinX = pinX, PropPinY = pinY, PropWidth = width, PropHeight = height };
        }

        private static Shape Drop(Application app, string master, double x, double y)
        {
            return app.ActivePage.Drop(app.ActiveDocument.Masters[master], x, y);
        }

        private static void Glue(Shape flow, Shape from, Shape to)
        {
            foreach (string end in new[] { "BeginX", "BeginY", "EndX", "EndY" })
            {
                string name = (end.StartsWith("Begin") ? from : to).NameU;
                flow.get_CellsU(end).FormulaForceU = "PAR(PNT('" + name + "'!PinX,'" + name + "'!PinY))";
            }
        }

        /// <summary>
        /// A cell that the add-in's template or stencil has and the stand-in's new drawing lacks.
        /// </summary>
        private static void Cell(Shape sheet, string name, string formula)
        {
            ((VisioShape)sheet).Sheet.Find(name, true).FormulaForceU = formula;
        }

        private static object Blank(string type)
        {
            return FormatterServices.GetUninitializedObject(AddIn.GetType(type));
        }

        private static dynamic Call(object target, string method, params object[] arguments)
        {
            try
            {
                return target.GetType().GetMethod(method, Members).Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static Exception Record(Action action)
        {
            try
            {
                action();
                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }

        /// <summary>
        /// The in-process Visio with the add-in that CommentsTests loads (one Connect per process).
        /// </summary>
        private static T InVisio<T>(Func<Application, T> work)
        {
            try
            {
                return (T)typeof(CommentsTests).GetMethod("InVisio", Members).MakeGenericMethod(typeof(T)).Invoke(null, new object[] { work });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
