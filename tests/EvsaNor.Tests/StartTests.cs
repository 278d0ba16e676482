/*
 * Checks that the add-in connects and builds its ribbon and its two command bars without add-in
 * errors. It also checks that ExportToBpmn stays disabled both when signed out and after signing
 * in as alice, whose account has no subscription.
 */
using System.IO;
using Xunit;

namespace EvsaNor.Tests
{
    public class StartTests
    {
        [Fact]
        public void AddInConnectsAndBuildsItsRibbonAndCommandBars()
        {
            using (AddInSession session = new AddInSession())
            {
                string output = session.RunVisio("--new --bars");

                Assert.Contains("visio: add-in OnConnection done", output);
                Assert.Contains("visio: ribbon onLoad Ribbon_Load on EvsaNor.Toolbar.VisioRibbon", output);
                Assert.Contains("visio: bar BPMN Modeler", output);
                Assert.Contains("button \"Sign In\"", output);
                Assert.Contains("popup \"Export\"", output);
                Assert.Contains("visio: bar _COLLABORATION", output);
                // The connection summary must report zero add-in errors.
                Assert.Contains(", 0 add-in error(s)", output);
            }
        }

        [Fact]
        public void RibbonButtonStaysDisabledUnlicensedAlsoOnceSignedIn()
        {
            using (AddInSession session = new AddInSession())
            {
                // Two runs in one session: the first never signs in, and the second signs in
                // before creating the drawing.
                string signedOut = session.RunVisio("--new --ribbon-call GetEnabled ExportToBpmn \"\"");
                string signedIn = session.RunVisio("--page-call LoginWithAuthToken alice --new --ribbon-call GetEnabled ExportToBpmn \"\"");

                Assert.Contains("GetEnabled(ExportToBpmn) = False", signedOut);
                Assert.Contains("page calls LoginWithAuthToken(alice)", signedIn);
                // Signing in succeeds, but the subscription check refuses, so the button stays
                // disabled.
                Assert.Contains("You have no subscription", signedIn);
                Assert.Contains("GetEnabled(ExportToBpmn) = False", signedIn);
            }
        }
    }
}
