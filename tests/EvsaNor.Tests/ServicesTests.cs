/*
 * Exercises the add-in's remote-service paths. A signed-in session builds a small BPMN drawing,
 * saves it and sends service markers of the form DecodedString869-web-service-200. The tests then
 * read the printed log and the services.txt and log.txt files found in session.DataFolder. Login
 * and FourShapes are prefixes placed in front of each test's own steps. Validation is checked for
 * its log window, for the error entry on the unnamed task and for the marker shape pinned to that
 * task. The other tests cover marker deletion, service errors and the shape counts reported on
 * save.
 */
using System.IO;
using Xunit;

namespace EvsaNor.Tests
{
    /// <summary>
    /// Remote services, validation markers and telemetry. The ribbon's ExecuteService queues
    /// StringDecoder.Rj() + tag, and MacroDispatcher takes the SKU after the first '-', which the
    /// hidden prefix holds in the product only; so the services are reached from just behind that
    /// cut: DecodedString869 + "-" + the service's SKU.
    /// </summary>
    public class ServicesTests
    {
        /// <summary>
        /// Signs in as alice before any drawing exists. The trailing space lets the next step be
        /// appended directly.
        /// </summary>
        private const string Login = "--page-call LoginWithAuthToken alice ";

        // Start, task, end and a flow; the task has no name. Each shape gets the product id the
        // markers and the service's log name it by.
        private const string FourShapes = "--drop DecodedString126 1 3 --drop DecodedString131 3 3 --drop DecodedString124 5 3 --drop DecodedString424 2 3 "
            + "--glue DecodedString424 DecodedString126 DecodedString131 --text DecodedString126 Start --text DecodedString124 End "
            + "--cell DecodedString126 Prop.Id \"\\\"_s1\\\"\" --cell DecodedString131 Prop.Id \"\\\"_t2\\\"\" "
            + "--cell DecodedString124 Prop.Id \"\\\"_e3\\\"\" --cell DecodedString424 Prop.Id \"\\\"_f4\\\"\" ";

        [Fact]
        public void ServiceButtonsAreRefusedUnlicensed()
        {
            using (AddInSession session = new AddInSession())
            {
                // Clicks the BPEL button and queries GetEnabled with the tag web-service-200.
                // Signed in but unlicensed, both must refuse.
                string output = session.RunVisio(Login + "--new --button \"BPMN Modeler/Export/BPEL\" --ribbon-call GetEnabled ExecuteService web-service-200");

                Assert.Contains("button BPEL cannot be clicked: it is disabled", output);
                Assert.Contains("GetEnabled(ExecuteService) = False", output);
            }
        }

        [Fact]
        public void ValidationLogsTheTaskWithoutANameAndShowsTheLog()
        {
            using (AddInSession session = new AddInSession())
            {
                string drawing = Path.Combine(session.Profile, "four.vsdx");
                // The drawing is saved before the service marker is sent. The second marker
                // addresses the task by its Prop.Id, _t2.
                string output = session.RunVisio(Login + "--new " + FourShapes + "--save \"" + drawing + "\" --marker DecodedString869-web-service-200 --marker DecodedString877-_t2 --print");
                // Read only after RunVisio returns, so it holds what the run wrote.
                string answers = File.ReadAllText(Path.Combine(session.DataFolder, "services.txt"));

                Assert.Contains("add-in window: LogViewerWrapper", output);
                Assert.DoesNotContain("add-in window: GARLATORMessageBox", output);
                Assert.Contains("ElementId=\"_t2\" Severity=\"Error\"", answers);
                Assert.Contains("4 shape(s) checked, 1 error(s).", answers);
                // The start shape has the text Start, so only the task is logged: four shapes
                // checked, one error.
                Assert.DoesNotContain("ElementId=\"_s1\"", answers);
                // The marker is pinned to the task's (shape 2) new connection point at its corner.
                Assert.Contains("Connections.validation_marker.X = Width*1", output);
                // The marker is shape 5, after the four shapes from FourShapes.
                Assert.Contains("shape 5 Validation Marker master Validation Marker", output);
                Assert.Contains("PinX = GUARD(PNTX(LOCTOPAR(PNT(Sheet.2!Connections.validation_marker.X,", output);
                Assert.Contains("PinY = GUARD(PNTY(LOCTOPAR(PNT(Sheet.2!Connections.validation_marker.Y,", output);
                // Both sides print 2, the number of the task shape the marker belongs to.
                Assert.Contains("Prop.ValidationMarker = 2 -> 2", output);
                Assert.Contains("Prop.MarkerType = \"Error\"", output);
            }
        }

        [Fact]
        public void ValidatingAgainKeepsOneMarkerAndOneConnectionPoint()
        {
            using (AddInSession session = new AddInSession())
            {
                string drawing = Path.Combine(session.Profile, "again.vsdx");
                string output = session.RunVisio(Login + "--new " + FourShapes + "--save \"" + drawing + "\" --marker DecodedString869-web-service-200 --marker DecodedString869-web-service-200 --print");
                // LastIndexOf keeps only the page listing from the final print, after the second
                // validation.
                string page = output.Substring(output.LastIndexOf("page Page-1"));

                // Five shapes, the four plus a single marker, so the second validation did not add
                // another one.
                Assert.Contains("page Page-1 (ID 0), 5 shape(s)", page);
                Assert.Contains("Prop.ValidationMarker = 2 -> 2", page);
                // Equal first and last positions mean the named connection point row appears
                // exactly once.
                Assert.Equal(page.IndexOf("Connections.validation_marker.X = "), page.LastIndexOf("Connections.validation_marker.X = "));
                // No unnamed Connections row was added next to the named one.
                Assert.DoesNotContain("Connections.X", page);
            }
        }

        [Fact]
        public void MarkerAShapeAndAllMarkersAreDeleted()
        {
            using (AddInSession session = new AddInSession())
            {
                string template = Path.Combine(session.Profile, "markers.vstx");
                // The template holds the Validation Marker master and one empty page, so the three
                // dropped markers are the only shapes.
                File.WriteAllText(template, "{ \"format\": \"VisioStandIn drawing\", \"version\": 1, \"masters\": { \"Validation Marker\": { \"oneD\": false, \"text\": \"\", "
                    + "\"cells\": { \"Width\": \"0.1665 in\", \"Height\": \"0.1665 in\", \"Prop.MarkerType\": \"\\\"Error\\\"\", \"Prop.ValidationMarker\": \"\\\"\\\"\" } } }, "
                    + "\"pages\": [ { \"id\": 0, \"name\": \"Page-1\", \"nameU\": \"Page-1\", \"shapes\": [] } ] }");

                // The first two markers each delete one marker shape and the third deletes the
                // rest. A print follows each step, so the counts read 2, 1 and 0.
                string output = session.RunVisio("--new \"" + template + "\" --drop \"Validation Marker\" 1 1 --drop \"Validation Marker\" 2 1 --drop \"Validation Marker\" 3 1 "
                    + "--marker DecodedString885DecodedString3871 --print --marker DecodedString886DecodedString3872 --print --marker DecodedString887 --print");

                Assert.Contains("page Page-1 (ID 0), 2 shape(s)", output);
                Assert.Contains("page Page-1 (ID 0), 1 shape(s)", output);
                Assert.Contains("page Page-1 (ID 0), 0 shape(s)", output);
            }
        }

        [Fact]
        public void ServiceErrorsShowTheClientsMessage()
        {
            using (AddInSession session = new AddInSession())
            {
                // services.xml lists only a service with id another, so web-service-200 is
                // reported as not offered.
                File.WriteAllText(Path.Combine(session.DataFolder, "services.xml"), "<services><service id=\"another\" /></services>");
                string drawing = Path.Combine(session.Profile, "one.vsdx");
                string unknown = session.RunVisio(Login + "--new --drop DecodedString126 1 3 --save \"" + drawing + "\" --marker DecodedString869-web-service-200");
                // The second run happens after session.Dispose() and reopens the saved drawing.
                // Its output must show GARLATORMessageBox with ConnectFailure.
                session.Dispose();
                string stopped = session.RunVisio("--open \"" + drawing + "\" --marker DecodedString869-web-service-200");

                Assert.Contains("No service DecodedString1155 is offered.", unknown);
                Assert.Contains("add-in window: GARLATORMessageBox", stopped);
                Assert.Contains("ConnectFailure", stopped);
            }
        }

        [Fact]
        public void SavingReportsTheShapeCounts()
        {
            using (AddInSession session = new AddInSession())
            {
                string drawing = Path.Combine(session.Profile, "three.vsdx");
                // The run ends with --wait 1 after the save, and log.txt is read only once
                // RunVisio has returned.
                session.RunVisio(Login + "--new --drop DecodedString126 1 3 --drop DecodedString124 5 3 --drop DecodedString424 2 3 --save \"" + drawing + "\" --wait 1");
                string reports = File.ReadAllText(Path.Combine(session.DataFolder, "log.txt"));

                // One entry per shape type, each counted once, listed in the order the shapes were
                // dropped.
                Assert.Contains("Keys: MicrosoftVisio=ShapeCounts\tbody=DecodedString126 -> 1;DecodedString124 -> 1;DecodedString424 -> 1;", reports);
            }
        }
    }
}
