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
    /// refused unlicensed; the window is reached through the marker MacroDispatcher answers
    /// (DecodedString865, not gated) in VISIO.exe. The drop needs the left button's release seen by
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
                    + "|Order to cash\" --new --ribbon-call GetVisible TOGGLE_ACCELERATORS \"\" --marker DecodedString865 --wait 1 --ribbon-call GetPressed qH \"\""
                    + " --marker DecodedString867 --ribbon-call GetPressed qH \"\"");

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
                string output = session.RunVisio("--page-call LoginWithAuthToken alice --new --marker DecodedString865");

                Assert.Contains("No accelerator is available.", output);
                Assert.DoesNotContain("AcceleratorsWrapper", output);
            }
        }
    }
}
