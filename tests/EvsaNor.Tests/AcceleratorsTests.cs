using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EvsaNor.Accelerators;
using EvsaNor.API;
using EvsaNor.Forms;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;
using VisioStandIn;
using Xunit;

namespace EvsaNor.Tests
{
    /// <summary>
    /// Accelerators: the framework palette and the drop of a framework. The palette's buttons are
    /// refused unlicensed; the window is reached through the ribbon's ShowAccelerators callback
    /// in VISIO.exe. The drop needs the left button's release seen by
    /// a Windows mouse hook, which the stand-in lacks: it is run from just behind the hook on the
    /// in-process Visio that CommentsTests loads (one Connect per process).
    /// </summary>
    public class AcceleratorsTests
    {
        private const string FrameworksLink = "<DecodedString1098><DecodedString1147FrameworksDecodedString1148>{base}frameworks/order-to-cash.json"
            + "</DecodedString1147FrameworksDecodedString1148></DecodedString1098>";

        private static readonly string Framework = File.ReadAllText(Path.Combine(
            Path.GetDirectoryName(typeof(AcceleratorsTests).Assembly.Location), "..", "..", "..", "..", "..", "stubs", "Server", "data", "frameworks", "order-to-cash.json"));

        [Fact]
        public void PaletteIsRefusedUnlicensedAndBehindTheGateShowsTheServersFrameworksAndStartsADrag()
        {
            using (AddInSession session = new AddInSession())
            {
                File.WriteAllText(Path.Combine(session.DataFolder, "navigation.xml"), FrameworksLink);
                string framework = Framework.Replace("\r", "").Replace("\n", "");
                string output = session.RunVisio("--page-call LoginWithAuthToken alice --page-call getFrameworks \"\" --page-call StartDrag \"" + framework.Replace("\"", "\\\"")
                    + "|Order to cash\" --new --ribbon-call GetVisible TOGGLE_ACCELERATORS \"\" --ribbon-call ShowAccelerators TOGGLE_ACCELERATORS \"\" true --wait 1 --ribbon-call GetPressed qH \"\""
                    + " --ribbon-call ShowAccelerators TOGGLE_ACCELERATORS \"\" false --ribbon-call GetPressed qH \"\"");

                Assert.Contains("GetVisible(TOGGLE_ACCELERATORS) = False", output);
                Assert.Contains("add-in window: AcceleratorsWrapper 'Accelerators'", output);
                Assert.Contains("page call getFrameworks returned <html", output);
                Assert.Contains("\"Label\": \"Check order\"", output);
                Assert.Contains("add-in window: NewDragWindow", output);
                Assert.Contains("GetPressed(qH) = True", output);
                Assert.Contains("GetPressed(qH) = False", output);
            }
        }

        [Fact]
        public void PaletteWithoutFrameworksSaysNoAcceleratorIsAvailable()
        {
            using (AddInSession session = new AddInSession())
            {
                string output = session.RunVisio("--page-call LoginWithAuthToken alice --new --ribbon-call ShowAccelerators TOGGLE_ACCELERATORS \"\" true");

                Assert.Contains("No accelerator is available.", output);
                Assert.DoesNotContain("AcceleratorsWrapper", output);
            }
        }

        [Fact]
        public void ReleasingTheDraggedFrameworkOverThePageDropsItIntoTheImport()
        {
            string output = InVisio(app =>
            {
                Document document = app.Documents.Add(string.Empty);
                AcceleratorsWindow window = AcceleratorsWindow.GetOrCreateWindow(document);
                window.Show(null);
                AcceleratorsWrapper wrapper = window.GetWrapperFormPublic();
                wrapper.StartDrag(Framework, "Order to cash");
                return Printed(() =>
                {
                    // what the Windows mouse hook does: the left button was released
                    typeof(AcceleratorsWrapper).GetMethod("HookedMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(wrapper, new object[] { 0, IntPtr.Zero, IntPtr.Zero });
                    ((VisioApplication)app).RaiseMouseUp(1, 0, 3, 4);
                    AcceleratorsWindow.CloseWindow(document);
                });
            });

            // JsonPageImporter.Import is reached; where it stops depends on the collaboration
            // stencil the drawing finds (BPMN import's part): its message names the importer.
            Assert.Contains("event MouseUp (3, 4)", output);
            Assert.Contains("at BpmnImport.JsonPageImporter.Import", output);
        }

        [Fact]
        public void EachDropPlacesTheFrameworkAtTheDropPointWithFreshIdsOfItsOwn()
        {
            JArray[] drops = InVisio(app =>
            {
                app.Documents.Add(string.Empty);
                return new[] { Drop(3, 4), Drop(3, 4) };
            });

            string[] ids = drops[0].Take(3).Select(s => (string)s["ID"]).ToArray();
            Assert.Equal(3, ids.Distinct().Count());
            Assert.All(ids, id => Assert.StartsWith("DecodedString184", id));
            Assert.Empty(ids.Intersect(drops[1].Take(3).Select(s => (string)s["ID"])));
            // 3 in from the left, 4 in up a page of 11 in: 276 px right, 644 px down (92 px an inch)
            Assert.Equal("276,667", drops[0][0]["Layout"]["Begin"]["PinX"] + "," + drops[0][0]["Layout"]["Begin"]["PinY"]);
            Assert.Equal("Check order", (string)drops[0][1]["Properties"]["Name"]);
            // a link's end names its element: it is mapped to the id that element was given
            Assert.Equal(ids[1], (string)drops[0].Last);
        }

        /// <summary>
        /// DropAccelerator.Drop of the framework: the shapes it hands to the import, then the id
        /// GetMappedId gives a link's end "check" afterwards (the hidden-name call of a link, cut).
        /// </summary>
        private static JArray Drop(double x, double y)
        {
            Type drop = typeof(AcceleratorsWrapper).Assembly.GetType("EvsaNor.Accelerators.DropAccelerator");
            object accelerator = Activator.CreateInstance(drop, JObject.Parse(Framework), "Order to cash", x, y);
            JArray shapes = null;
            Printed(() => shapes = ((dynamic)drop.GetMethod("Drop").Invoke(accelerator, null)).SHAPES);
            shapes.Add(drop.GetMethod("GetMappedId", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(accelerator, new object[] { "check" }));
            return shapes;
        }

        /// <summary>
        /// What Visio printed while the action ran (the add-in's message boxes answered).
        /// </summary>
        private static string Printed(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                action();
                for (int i = 0; i < 10; i++)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            return printed.ToString();
        }

        /// <summary>
        /// Runs the work on CommentsTests' in-process Visio, whose server now answers the
        /// Frameworks link.
        /// </summary>
        private static T InVisio<T>(Func<Application, T> work)
        {
            Type host = typeof(CommentsTests).GetNestedType("InProcessVisio", BindingFlags.NonPublic);
            AddInSession session = (AddInSession)host.GetField("Session", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            File.WriteAllText(Path.Combine(session.DataFolder, "navigation.xml"), FrameworksLink);
            Func<Application, T> withLinks = app =>
            {
                VisioGarlatorServiceClient.Instance.UpdateNavigationCache();
                return work(app);
            };
            try
            {
                return (T)host.GetMethod("Run").MakeGenericMethod(typeof(T)).Invoke(null, new object[] { withLinks });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }
}
