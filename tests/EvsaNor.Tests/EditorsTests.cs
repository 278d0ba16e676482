/*
 * Tests of the add-in's editors: the attribute editor, the resource binding list, shape notes, the
 * process editor pane and custom properties. Most tests pass a delegate to InVisio, which runs it
 * against an in-process Visio Application through CommentsTests' nested InProcessVisio, and assert
 * on the strings it returns. Two tests instead start Visio through AddInSession with command-line
 * requests and check its printed output. The private helpers put objects into the state the add-in
 * would reach after steps the tests skip: Editor builds an AttributeEditorAction without its
 * constructor, AttributeShape adds the JsonObject rows, and AnswerModelRequests plays the pane
 * page's reply on a timer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Com.StellmanGreene.CSVReader;
using EvsaNor.Actions;
using EvsaNor.API;
using EvsaNor.BpmnImportExport;
using EvsaNor.CustomProperties;
using EvsaNor.Forms;
using EvsaNor.Managers;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;
using Xunit;
using ZenvoNia.WebBrowser;
using App.Text;
using Timer = System.Windows.Forms.Timer;
using Application = Microsoft.Office.Interop.Visio.Application;
using ZenvoNia.Forms;
using ZenvoNia.Enums;
using ZenvoNia.Interfaces;

namespace EvsaNor.Tests
{
    /// <summary>
    /// Editors: attribute editor, shape bindings and resource sync, shape notes, the process editor
    /// (BPSim) pane, custom properties. Each job's route reads a custom property through
    /// "DecodedString279"+name, which the stand-in cannot find (hidden strings): the markers are
    /// queued in VISIO.exe up to that cut, and the work behind it runs in the in-process Visio of
    /// CommentsTests (one Connect per process).
    /// </summary>
    public class EditorsTests
    {
        /// <summary>
        /// Name of the master that the in-process tests drop from the new document; the session
        /// test also passes it to --drop.
        /// </summary>
        private const string Task = "DecodedString131";
        /// <summary>
        /// Prefix of the --marker requests; the marker test appends a shape id to it, once for the
        /// dropped task and once for an id no shape has.
        /// </summary>
        private const string Marker = "DecodedString881DecodedString387DecodedString226DecodedString387";

        [Fact]
        public void AttributeEditorReadsAndChangesTwoAttributesOfTheTask()
        {
            // The delegate runs inside the in-process Visio, and only its returned strings leave
            // it, so every assertion is made on them after the run.
            string[] result = InVisio(app =>
            {
                app.Documents.Add(string.Empty);
                Shape task = AttributeShape(app);
                // The window gets its editor from Editor instead of the action's own route, so
                // getProperty and setProperty work on the task's JsonObject row.
                AttributeEditorWindow window = new AttributeEditorWindow(VisioGarlatorServiceClient.Instance, "task1", string.Empty, "name",
                    Editor(task, "task1"), "Task");
                // The same element text is given to every call; the editor matches it to the entry
                // that Editor registered under task1.
                string element = "{\"Id\":\"task1\",\"DecodedString209\":{\"DecodedString226\":\"task1\"}}";
                // Nothing has been written yet, so the name reads back as the empty string.
                string before = window.getProperty(element, "properties.name");
                window.setProperty(element, "properties.name", "Check order");
                window.setProperty(element, "properties.documentation", "\"Looks at the order\"");
                string after = window.getProperty(element, "properties.name") + "/" + window.getProperty(element, "properties.documentation");
                window.Dispose();
                return new[] { before, after, Json(task), Json(app.ActiveDocument.DocumentSheet) };
            });

            Assert.Equal("", result[0]);
            Assert.Equal("Check order/\"Looks at the order\"", result[1]);
            // Under the path properties.documentation the quotes are kept, escaped in the stored
            // JSON; the trimming tested further down applies to
            // PropertyConstant.EP_DocumentationName.
            Assert.Contains("\"properties\":{\"eventDefinitions\":[],\"name\":\"Check order\",\"documentation\":\"\\\"Looks at the order\\\"\"}", result[2]);
            // After the edits the document's own JsonObject row is expected to hold a
            // targetNamespace.
            Assert.Contains("\"targetNamespace\":", result[3]);
        }

        [Fact]
        public void AttributeMarkerStopsAtTheShapesIdAndAMissingShapeIsReported()
        {
            using (AddInSession session = new AddInSession())
            {
                // One request line: a new drawing, the task dropped at (2, 2), then a marker for
                // each of the two ids.
                string output = session.RunVisio("--new --drop " + Task + " 2 2 --marker " + Marker + "1 --marker " + Marker + "99");

                // For the existing shape the route ends at a dictionary lookup that fails; its
                // message is printed, and the editor window never opens.
                Assert.Contains("The given key 'DecodedString279DecodedString308' was not present in the dictionary.", output);
                Assert.Contains("No shape with ID 99.", output);
                Assert.DoesNotContain("AttributeEditorWindow", output);
            }
        }

        [Fact]
        public void BindingListIsKeptInTheDocumentAndOffered()
        {
            string[] values = InVisio(app =>
            {
                Document document = app.Documents.Add(string.Empty);
                // the document's row of the list, under the name the binding reads it with
                ((VisioStandIn.VisioShape)document.DocumentSheet).Sheet.Find("DecodedString279ic", true);
                // The action is created through its assembly-qualified type name and used only
                // through BindingDefinition.
                BindingDefinition sync = (BindingDefinition)Activator.CreateInstance(Type.GetType("Configuration.ResourceSyncAction, EvsaNor"),
                    VisioGarlatorServiceClient.Instance, app.ActivePage.PageSheet, VisioGarlatorServiceClient.Instance.Product);
                // The list is written to the document cell as one quoted, semicolon-joined
                // formula: Clerk and Manager become "Clerk;Manager", and reading it back splits it
                // into Clerk|Manager.
                sync.SetPossiblePropertyValues(new List<string> { "Clerk", "Manager" });
                return new[] { document.DocumentSheet.get_CellsU("DecodedString279ic").FormulaU, string.Join("|", sync.GetPossiblePropertyValues()) };
            });

            Assert.Equal(new[] { "\"Clerk;Manager\"", "Clerk|Manager" }, values);
        }

        [Fact]
        public void NoteWrittenInTheWindowGoesIntoTheShapesNotesCell()
        {
            string note = InVisio(app =>
            {
                app.Documents.Add(string.Empty);
                Shape task = app.ActivePage.Drop(app.ActiveDocument.Masters[Task], 2, 2);
                ((VisioStandIn.VisioShape)task).Sheet.Find("TP", true);
                // The public instance constructor taking the service client and the shape is the
                // one chosen.
                object action = Activator.CreateInstance(Type.GetType("BrowserLinks.ShapeNotesAction, EvsaNor"), BindingFlags.Instance | BindingFlags.Public,
                    null, new object[] { VisioGarlatorServiceClient.Instance, task }, null);
                // InternalRun's window, behind its read of the shape's notes (DecodedString279To, cut)
                RichTextWindow window = new RichTextWindow(VisioGarlatorServiceClient.Instance, "IY", string.Empty);
                // Find searches only the window's direct child controls, so the text box must be
                // one of them.
                Find<RichTextBox>(window).Text = "Ask the clerk first";
                window.DialogResult = DialogResult.OK;
                // The private closing handler is called as a user close with the OK result; this
                // is the step that writes the text into the shape's TP cell.
                action.GetType().GetMethod("SetExpectedResultWindowOnFormClosing", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(action, new object[] { window, new FormClosingEventArgs(CloseReason.UserClosing, false) });
                window.Dispose();
                return task.get_CellsU("TP").FormulaU;
            });

            // The stored formula wraps the note in the same string on both sides.
            Assert.Equal("DecodedString185Ask the clerk firstDecodedString185", note);
        }

        [Fact]
        public void BpSimButtonOffersTheSubscriptionUnlicensed()
        {
            using (AddInSession session = new AddInSession())
            {
                // The navigation file maps the upgrade link to upgrade.html under the session's
                // base address.
                File.WriteAllText(Path.Combine(session.DataFolder, "navigation.xml"),
                    "<DecodedString1098><DecodedString1147UPGRADE_MEMBERSHIP_WPP_OBDecodedString1148>{base}upgrade.html</DecodedString1147UPGRADE_MEMBERSHIP_WPP_OBDecodedString1148></DecodedString1098>");

                // The user logs in, opens a new drawing and presses the ribbon button, in that
                // order.
                string output = session.RunVisio("--page-call LoginWithAuthToken alice --new --ribbon-call OpenBpSimEditor OpenBpSimEditor \"\" true");

                // Without a subscription the upgrade page opens with sku=dt in place of the editor
                // pane.
                Assert.Contains("InlineCefBrowser 'BPMN Modeler' at " + session.Url + "upgrade.html?sku=dt", output);
                Assert.DoesNotContain("Process Management", output);
            }
        }

        [Fact]
        public void BpSimPaneSavesItsDataIntoTheDrawingWhichKeepsIt()
        {
            string[] data = InVisio(app =>
            {
                Document document = app.Documents.Add(string.Empty);
                // what the ribbon's OpenBpSimEditor does behind its subscription check
                new OpenPafEditorAction(app, VisioGarlatorServiceClient.Instance, "Ed").Run();
                bool open = PafEditorWindow.HasPafWindow(document);
                // While the timer answers model requests, the second Run closes the pane; the data
                // it keeps is the timer's XML.
                using (Timer page = AnswerModelRequests(PafEditorWindow.GetWindow(document, "Ed").Wrapper, "<paf><resource name=\"Clerk\" /></paf>"))
                {
                    new OpenPafEditorAction(app, VisioGarlatorServiceClient.Instance, "Ed").Run();
                }
                bool closed = !PafEditorWindow.HasPafWindow(document);
                // The N format gives 32 hex digits with no hyphens, so each run uses its own file.
                string file = Path.Combine(Path.GetTempPath(), "paf-" + Guid.NewGuid().ToString("N") + ".vsdx");
                document.SaveAs(file);
                document.Close();
                // Reopening from disk shows that the data was saved in the file and not only held
                // in memory.
                Document reopened = app.Documents.Open(file);
                string xml = VisioPafManager.Instance.GetPafDataForExport(reopened);
                reopened.Close();
                return new[] { open + "/" + closed, xml };
            });

            Assert.Equal(new[] { "True/True", "<paf><resource name=\"Clerk\" /></paf>" }, data);
        }

        [Fact]
        public void CustomPropertiesLoadTheirListsAndWriteShapeData()
        {
            string[] result = InVisio(app =>
            {
                app.Documents.Add(string.Empty);
                Shape task = app.ActivePage.Drop(app.ActiveDocument.Masters[Task], 2, 2);
                CustomPropertiesManager.AddCustomProperty(task, "Vendor", "Peldabex");
                // CreateDataTable(true) takes the first line as headers, leaving three rows;
                // quoting keeps the comma in "Zenvo, Nia", and doubled quotes give The "Lix".
                DataTable vendors = new CSVReader("Name,Country\r\nPeldabex,NO\r\n\"Zenvo, Nia\",DK\r\n\"The \"\"Lix\"\"\",SE\r\n").CreateDataTable(true);
                return new[] { task.get_CellsU("Prop.Vendor").FormulaU, vendors.Rows.Count + ": " + vendors.Rows[1][0] + " / " + vendors.Rows[2][0] };
            });

            Assert.Equal(new[] { "\"Peldabex\"", "3: Zenvo, Nia / The \"Lix\"" }, result);
        }

        [Fact]
        public void AttributeEditorGivesYesAndNoAsBooleanAndReadsAMashupElementItself()
        {
            string[] values = InVisio(app =>
            {
                app.Documents.Add(string.Empty);
                Shape task = AttributeShape(app);
                AttributeEditor editor = Editor(task, "task2");
                // Yes is written through the id; reading through an element that has the id only
                // in its nested object returns Boolean, as asserted.
                editor.setProperty("{\"Id\":\"task2\"}", "properties.isForCompensation", "Yes");
                // This element has no id but carries properties.name itself, so the editor reads
                // Mashup from the element.
                return new[] { editor.getProperty("{\"DecodedString209\":{\"DecodedString226\":\"task2\"}}", "properties.isForCompensation"),
                    editor.getProperty("{\"properties\":{\"name\":\"Mashup\"}}", "properties.name") };
            });

            Assert.Equal(new[] { "Boolean", "Mashup" }, values);
        }

        [Fact]
        public void AttributeEditorTrimsTheDocumentationsQuotesAndKeepsSpecialValuesInLowerCase()
        {
            string json = InVisio(app =>
            {
                app.Documents.Add(string.Empty);
                Shape task = AttributeShape(app);
                AttributeEditor editor = Editor(task, "task3");
                // The surrounding quotes of the documentation are trimmed before it is stored.
                editor.setProperty("{\"Id\":\"task3\"}", PropertyConstant.EP_DocumentationName, "\"Looks at the order\"");
                // SPACE and NULL are stored in lower case, as space and null.
                editor.setProperty("{\"Id\":\"task3\"}", "properties.text", "SPACE");
                editor.setProperty("{\"Id\":\"task3\"}", "properties.other", "NULL");
                return Json(task);
            });

            Assert.Contains("\"EP_DocumentationName\":\"Looks at the order\"", json);
            Assert.Contains("\"text\":\"space\",\"other\":\"null\"", json);
        }

        /// <summary>
        /// A task with the shape data rows the document upgrade (To4_3_1) gives shapes and documents.
        /// </summary>
        private static Shape AttributeShape(Application app)
        {
            Shape task = app.ActivePage.Drop(app.ActiveDocument.Masters[Task], 2, 2);
            // Both the task and the document sheet need the JsonObject row that the attribute
            // editor reads and writes.
            task.Ext_AddPropRow("JsonObject");
            app.ActiveDocument.DocumentSheet.Ext_AddPropRow("JsonObject");
            return task;
        }

        /// <summary>
        /// The process editor's page, which answers the request for its model (the wrapper's
        /// GetXml waits for that answer) while it is the last one made.
        /// </summary>
        private static Timer AnswerModelRequests(PafEditorWindowWrapper wrapper, string xml)
        {
            // The wrapper is read as an InlineCefBrowser, whose private browser field holds the
            // page that records the last script run.
            CustomCefBrowser browser = (CustomCefBrowser)typeof(InlineCefBrowser).GetField("browser", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wrapper);
            // A Windows Forms timer ticks on the UI thread, so the reply arrives while the caller
            // waits on the message loop.
            Timer page = new Timer { Interval = 10 };
            page.Tick += (sender, e) =>
            {
                // Only the model request is answered; other scripts get no reply.
                if (browser.LastScript == StringDecoder.GetModelScript())
                {
                    wrapper.GetPAFModelFromVisio_Response(xml);
                }
            };
            page.Start();
            // The caller disposes the timer with using, which stops the answers.
            return page;
        }

        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                {
                    return (T)child;
                }
            }
            // Null when no direct child has the type.
            return null;
        }

        /// <summary>
        /// The attribute editor of <paramref name="shape"/> as its constructor leaves it behind the
        /// read of the shape's id (the custom property "DecodedString279DecodedString308", cut).
        /// </summary>
        private static AttributeEditor Editor(Shape shape, string id)
        {
            Type type = typeof(VisioGarlatorServiceClient).Assembly.GetType("EvsaNor.Actions.AttributeEditorAction");
            // GetUninitializedObject skips every constructor, so the action's fields stay at their
            // defaults until Set fills the ones the editor reads.
            object editor = FormatterServices.GetUninitializedObject(type);
            Set(editor, "_shape", shape);
            Set(editor, "_attributeName", "name");
            object shapeProperties = type.GetProperty("ShapeProperties", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
            // The given id maps to the ShapeProperties value, so lookups by that id reach this
            // shape.
            Set(editor, "_usedObjects", new Dictionary<string, object> { { id, shapeProperties } });
            // The cast works because the action implements AttributeEditor.
            return (AttributeEditor)editor;
        }

        private static string Json(Shape shape)
        {
            // The cell's formula is decoded into plain JSON text for the substring assertions.
            return BpmnJsonHelper.DecodeJsonObjectToLoad(shape.get_CellsU("Prop.JsonObject").FormulaU);
        }

        private static void Set(object target, string field, object value)
        {
            // GetField on the runtime type with NonPublic does not return private fields of base
            // classes, so each named field must be declared on the object's own type.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        private static T InVisio<T>(Func<Application, T> work)
        {
            // InProcessVisio is a non-public type nested in CommentsTests, reached by reflection.
            Type visio = typeof(CommentsTests).GetNestedType("InProcessVisio", BindingFlags.NonPublic);
            try
            {
                // Run is static and generic; it is closed over T and invoked with a null target.
                return (T)visio.GetMethod("Run").MakeGenericMethod(typeof(T)).Invoke(null, new object[] { work });
            }
            catch (TargetInvocationException e)
            {
                // The real exception from the delegate is rethrown in place of the reflection
                // wrapper, so the test sees it.
                throw e.InnerException;
            }
        }
    }
}
