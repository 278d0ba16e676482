/*
 * Tests the add-in's comment features in two ways. The first test drives VISIO.exe through an
 * AddInSession command line and checks only what its output prints. Every other test hands a
 * lambda to InVisio, which runs it on the single STA thread of InProcessVisio and blocks until it
 * finishes. The add-in singletons (VisioCommentManager.Instance, VisioCommentThreadForm.Instance)
 * and the one application persist from test to test, so each lambda starts with NewDrawing. The
 * private helpers build the expected thread XML, drop masters and pin markers the way adding a
 * comment does.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ActiveXHosts;
using EvsaNor.Actions;
using EvsaNor.API;
using EvsaNor.Constants;
using EvsaNor.Forms;
using Microsoft.Office.Interop.Visio;
using VisioStandIn;
using Xunit;

namespace EvsaNor.Tests
{
    /// <summary>
    /// Comments: the pane, adding a comment, opening a pinned comment, rebuilding comment markers.
    /// The buttons are pressed in VISIO.exe (unlicensed: each shows its upsell); the work behind the
    /// gates runs on an in-process Visio stand-in with the add-in loaded once (its singletons allow
    /// one Connect per process), on one thread of its own.
    /// </summary>
    public class CommentsTests
    {
        /// <summary>
        /// Master name used for every drop; the pinning test expects GetShapeThatCommentPinnedTo to
        /// return exactly this text for the dropped shape.
        /// </summary>
        private const string Task = "DecodedString131";

        [Fact]
        public void CommentsPaneAndAddCommentShowTheUpsellUnlicensed()
        {
            using (AddInSession session = new AddInSession())
            {
                // Signs in, creates a drawing, drops one Task at (2, 2), then presses ShowComments
                // and AddComment; each press is expected to open one GARLATORMessageBox and never
                // to build the comments window wrapper.
                string output = session.RunVisio("--page-call LoginWithAuthToken alice --new --drop " + Task + " 2 2 "
                    + "--ribbon-call ShowComments ShowComments \"\" true --ribbon-call AddComment AddComment \"\" true");

                Assert.Contains("marker queued #", output);
                Assert.Equal(2, Count(output, "add-in window: GARLATORMessageBox"));
                Assert.DoesNotContain("CommentsWindowWrapper", output);
            }
        }

        [Fact]
        public void CommentsPaneOpensForTheDocumentAndCloses()
        {
            bool[] shown = InVisio(app =>
            {
                Document document = NewDrawing(app);
                // Snapshot of the add-in error count; the third returned flag is true only if
                // showing and closing the pane raised no new errors.
                int errors = HostOutput.AddInErrors;
                // the toolbars ask HasCommentsWindow while the pane's Visio window is being added
                CommentsWindow.GetOrCreateCommentsWindow("DecodedString863", document).Show(null);
                bool open = CommentsWindow.HasCommentsWindow(document);
                new CloseCommentsAction(app).Run();
                return new[] { open, CommentsWindow.HasCommentsWindow(document), HostOutput.AddInErrors == errors };
            });

            Assert.Equal(new[] { true, false, true }, shown);
        }

        [Fact]
        public void AddCommentPinsAMarkerToTheShapeAndThePageSavesItsThread()
        {
            string[] result = InVisio(app =>
            {
                Document document = NewDrawing(app);
                Shape task = Drop(app, Task, 2, 2);
                VisioCommentManager manager = VisioCommentManager.Instance;
                // Creation mode is read between InitiateCreateComment and CancelCreateComment,
                // which gives the "True/False" string checked below.
                manager.InitiateCreateComment();
                bool creating = manager.IsInCreationMode;
                // CommentPinner's work after the shape's id (StringDecoder.DecodedString171(), cut)
                Shape marker = manager.CreateCommentShape(0, 0);
                manager.PinCommentToShapePoint(task, marker);
                manager.CancelCreateComment();
                // The marker is selected before the entry is promoted, and the test later finds
                // that same marker under thread id "t1".
                manager.SelectedCommentMarker = marker;
                VisioCommentThreadForm.Instance.CommentThreadEntryPromoted(Labels._CURRENT, "t1");
                // The saved XML must come back from LoadCommentData character for character, so it
                // is built with the same Threads helper as the expected value.
                new CommentsWindowWrapper("DecodedString863").CommentsSave(Threads("t1"));
                return new[] { creating + "/" + manager.IsInCreationMode, manager.GetShapeThatCommentPinnedTo(marker),
                    manager.GetCommentMarkersByThreadId(document, "t1")[0].NameU, manager.LoadCommentData(document).OuterXml };
            });

            Assert.Equal("True/False", result[0]);
            Assert.Equal(Task, result[1]);
            Assert.StartsWith("Postit", result[2]);
            Assert.Equal(Threads("t1"), result[3]);
        }

        [Fact]
        public void OpenCommentShowsTheMarkersThreadInTheThreadForm()
        {
            string init = InVisio(app =>
            {
                Document document = NewDrawing(app);
                Shape marker = Comment(app, Drop(app, Task, 2, 2), "t2");
                new CommentsWindowWrapper("DecodedString863").CommentsSave(Threads("t2"));
                VisioCommentThreadForm form = VisioCommentThreadForm.Instance;
                // Both the selected marker and Id are set before ShowForm, so the init callback
                // reports thread "t2".
                VisioCommentManager.Instance.SelectedCommentMarker = marker;
                form.Id = "t2";
                form.ShowForm(null, Labels._DEFAULT_FILE_COMMENT_THREAD, VisioGarlatorServiceClient.Instance, 10, 200);
                // The JSON carries the thread XML as a string, so its quotes come back
                // backslash-escaped, as the second assertion expects.
                string json = form.CommentInitCommentCallback();
                // The form is a singleton, so it is hidden again before another test uses it.
                form.HideForm();
                return json;
            });

            Assert.Contains("\"_COMMENT_THREAD_ID\": \"t2\"", init);
            Assert.Contains("thread id=\\\"t2\\\"", init);
        }

        [Fact]
        public void DeleteThreadRemovesItsThreadAndItsMarker()
        {
            int[] counts = InVisio(app =>
            {
                Document document = NewDrawing(app);
                Comment(app, Drop(app, Task, 2, 2), "t3");
                Comment(app, Drop(app, Task, 5, 2), "t4");
                // Takes the remaining XML (only "t4") and the deleted id "t3"; expected result is
                // one thread node, no "t3" marker and the "t4" marker untouched.
                new CommentsWindowWrapper("DecodedString863").CommentsDeleteThread(Threads("t4"), "t3");
                return new[] { VisioCommentManager.Instance.LoadCommentData(document).SelectNodes(VisioCommentManager.ThreadPath).Count,
                    VisioCommentManager.Instance.GetCommentMarkersByThreadId(document, "t3").Count,
                    VisioCommentManager.Instance.GetCommentMarkersByThreadId(document, "t4").Count };
            });

            Assert.Equal(new[] { 1, 0, 1 }, counts);
        }

        [Fact]
        public void RebuildFindsTheThreadWhoseMarkerIsGoneAndLeavesTheOthers()
        {
            int[] counts = InVisio(app =>
            {
                Document document = NewDrawing(app);
                Comment(app, Drop(app, Task, 2, 2), "t5");
                Shape gone = Comment(app, Drop(app, Task, 5, 2), "t6");
                new CommentsWindowWrapper("DecodedString863").CommentsSave(Threads("t5", "t6"));
                // every thread has its marker: nothing to rebuild
                new CreateMissingCommentShapesAction(app, document).Run();
                int shapes = app.ActivePage.Shapes.Count;
                gone.Delete();
                return new[] { shapes, VisioCommentManager.Instance.GetCommentMarkersByThreadId(document, "t6").Count,
                    VisioCommentManager.Instance.GetCommentMarkersByThreadId(document, "t5").Count };
            });

            Assert.Equal(new[] { 4, 0, 1 }, counts);
        }

        [Fact]
        public void ThreadsSurviveSavingAndReopeningTheDrawing()
        {
            string[] xml = InVisio(app =>
            {
                Document document = NewDrawing(app);
                Comment(app, Drop(app, Task, 2, 2), "t7");
                new CommentsWindowWrapper("DecodedString863").CommentsSave(Threads("t7", "t8"));
                // A Guid in "N" format (32 hex digits, no hyphens) gives each run its own file
                // name in the temp folder.
                string file = Path.Combine(Path.GetTempPath(), "comments-" + Guid.NewGuid().ToString("N") + ".vsdx");
                document.SaveAs(file);
                document.Close();
                // Reopening yields a new Document; the XML keeps "t8" even though only "t7" has a
                // marker.
                Document reopened = app.Documents.Open(file);
                return new[] { VisioCommentManager.Instance.LoadCommentData(reopened).OuterXml,
                    VisioCommentManager.Instance.GetCommentMarkersByThreadId(reopened, "t7").Count.ToString() };
            });

            Assert.Equal(new[] { Threads("t7", "t8"), "1" }, xml);
        }

        [Fact]
        public void NoValidTargetWithoutAShapeToComment()
        {
            bool[] valid = InVisio(app =>
            {
                Document document = NewDrawing(app);
                // Checked three times: on an empty page (false), with only a comment marker
                // (false), and after a Task is dropped (true).
                bool empty = VisioCommentManager.Instance.IsValidTargetDocument(document);
                Shape marker = VisioCommentManager.Instance.CreateCommentShape(1, 1);
                bool onlyMarker = VisioCommentManager.Instance.IsValidTargetDocument(document);
                Drop(app, Task, 2, 2);
                return new[] { empty, onlyMarker, VisioCommentManager.Instance.IsValidTargetDocument(document) };
            });

            Assert.Equal(new[] { false, false, true }, valid);
        }

        /// <summary>
        /// Joins the ids in order without escaping them; with no ids the result is
        /// "&lt;comments&gt;&lt;/comments&gt;". The " /&gt;" spacing matches how XmlNode.OuterXml
        /// writes empty elements, so string comparison with LoadCommentData works.
        /// </summary>
        private static string Threads(params string[] ids)
        {
            string xml = "<comments>";
            foreach (string id in ids)
            {
                xml += "<thread id=\"" + id + "\" bpmElement=\"\" />";
            }
            return xml + "</comments>";
        }

        private static Document NewDrawing(Application app)
        {
            // The new drawing becomes the active one, and Drop depends on that because it reads
            // ActiveDocument and ActivePage.
            return app.Documents.Add(string.Empty);
        }

        private static Shape Drop(Application app, string master, double x, double y)
        {
            return app.ActivePage.Drop(app.ActiveDocument.Masters[master], x, y);
        }

        /// <summary>
        /// A marker of the thread pinned to the shape, as adding a comment leaves it.
        /// </summary>
        private static Shape Comment(Application app, Shape shape, string threadId)
        {
            VisioCommentManager manager = VisioCommentManager.Instance;
            // The marker is created at the origin and then moved by pinning, so its start position
            // does not matter.
            Shape marker = manager.CreateCommentShape(0, 0);
            manager.PinCommentToShapePoint(shape, marker);
            // Visio formulas need string literals in double quotes, so the id is wrapped in quotes
            // before it is written to the comment id cell.
            marker.get_CellsU(Labels._COMMENT_ID_CELL_NAME).FormulaU = "\"" + threadId + "\"";
            return marker;
        }

        private static int Count(string text, string part)
        {
            // Splitting on the part yields one more piece than there are non-overlapping matches;
            // for example "aXbX" split on "X" gives three pieces, so the count is 2.
            return text.Split(new[] { part }, StringSplitOptions.None).Length - 1;
        }

        private static T InVisio<T>(Func<Application, T> work)
        {
            return InProcessVisio.Run(work);
        }

        /// <summary>
        /// The Visio stand-in with the add-in loaded (signed in, unlicensed), in this process.
        /// </summary>
        private static class InProcessVisio
        {
            /// <summary>
            /// Jobs are queued here and taken off one at a time by Loop, so all Visio and add-in
            /// calls happen on one thread in order.
            /// </summary>
            private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();
            /// <summary>
            /// Created once per process, because the add-in can be connected only once, and
            /// disposed on ProcessExit.
            /// </summary>
            private static readonly AddInSession Session = new AddInSession();
            /// <summary>
            /// Assigned in Loop before any job is taken off the queue, so every queued job sees it
            /// set.
            /// </summary>
            private static VisioApplication _application;

            static InProcessVisio()
            {
                // A background thread does not keep the test process alive. STA is needed for the
                // WinForms message pumping done in Idle.
                Thread thread = new Thread(Loop) { IsBackground = true };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                AppDomain.CurrentDomain.ProcessExit += (sender, e) => Session.Dispose();
            }

            public static T Run<T>(Func<Application, T> work)
            {
                // The caller blocks on done until the job has run. Any exception is caught on the
                // worker and rethrown here, wrapped, with the original as its inner exception.
                T result = default(T);
                Exception error = null;
                using (ManualResetEvent done = new ManualResetEvent(false))
                {
                    Work.Add(() =>
                    {
                        try
                        {
                            result = work(_application);
                        }
                        catch (Exception e)
                        {
                            error = e;
                        }
                        // Runs even when the job throws, so queued markers and window messages are
                        // handled before the next job starts.
                        Idle();
                        done.Set();
                    });
                    done.WaitOne();
                }
                if (error != null)
                {
                    throw new Exception("in Visio: " + error.Message, error);
                }
                return result;
            }

            private static void Loop()
            {
                // The add-in's settings are one per process and keep the user folder of whoever read
                // them first (AccountClientTests' client, whose sign-out forgets its address): point
                // them at this session's server.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Session.Profile);
                // Settings are pointed at this session's profile and server before the application
                // is built and the add-in loads.
                ZenvoNia.Models.Configuration.Instance.SetUserValue("ConnectedURL", Session.Url);
                string stencil = Path.Combine(Path.GetDirectoryName(typeof(VisioApplication).Assembly.Location), "BpmnStencil.json");
                _application = new VisioApplication("VISIO.exe", "15.0", stencil);
                // The scripted sign-in answers are started before Load so they are ready when the
                // add-in opens its windows.
                new AddInWindows(new List<string[]> { new[] { "LoginWithAuthToken", "alice" } }, "cancel").Start();
                new AddInHost(_application).Load();
                Idle();
                // Blocks while the queue is empty and never ends on its own; the thread dies with
                // the process.
                foreach (Action action in Work.GetConsumingEnumerable())
                {
                    action();
                }
            }

            private static void Idle()
            {
                // Five rounds of marker processing, message pumping and a 20 ms sleep, which is at
                // least 100 ms per call.
                for (int i = 0; i < 5; i++)
                {
                    _application.ProcessMarkers();
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(20);
                }
            }
        }
    }
}
