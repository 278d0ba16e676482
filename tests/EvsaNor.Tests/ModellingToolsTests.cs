/*
 * Drives the add-in through AddInSession.RunVisio, which takes one command string of steps (new
 * drawing, drop, select, cell, ribbon call, marker, print) and returns the printed log, and then
 * checks that log for the expected lines. Each test opens its own session in a using block, so
 * Dispose runs when the test ends. Some tests write a Collaboration.vss file into session.Profile
 * before the run, so the Sub-Process master is there when the add-in looks for it. Marker
 * arguments are built from a marker name followed by Separator, a page name, Separator and a shape
 * number.
 */
using System.IO;
using Xunit;

namespace EvsaNor.Tests
{
    /// <summary>
    /// Modelling tools: new diagram, sub-processes and their links, shape-sheet marker helpers.
    /// Custom-property names carry the hidden prefix (DecodedString279): the link the add-in writes
    /// is the Prop row DecodedString898; markers are sent as MacroDispatcher compares them.
    /// </summary>
    public class ModellingToolsTests
    {
        /// <summary>
        /// Placed before the page name and again before the shape number in every marker argument
        /// that addresses one shape.
        /// </summary>
        private const string Separator = "DecodedString387";

        [Fact]
        public void NewDiagramOpensTheBpmnTemplateAndItsPagesGetThePageCells()
        {
            using (AddInSession session = new AddInSession())
            {
                // Sets Prop.Document_VisioVersion on the document and then adds a page, so the
                // print shows two pages and must include the page cells that are asserted below.
                string output = session.RunVisio("--ribbon-call CreateNewDiagram CreateNewDiagram \"\" --cell TheDoc Prop.Document_VisioVersion 1 --add-page --print");

                Assert.Contains("visio: new document Drawing1 from \\BPMN.vst", output);
                Assert.Contains("2 page(s)", output);
                Assert.Contains("User.visPageSysPropsIcon", output);
                Assert.Contains("Prop.JsonObject", output);
            }
        }

        [Fact]
        public void NewSubProcessShowsANewPageThatTheShapeLinksTo()
        {
            using (AddInSession session = new AddInSession())
            {
                // Shape 1 is the dropped DecodedString131 shape. The ribbon call leaves the new
                // page on screen, so --page 1 switches back before printing and the link cell on
                // shape 1 shows in the output.
                string output = session.RunVisio("--new --drop DecodedString131 2 2 --select 1 --ribbon-call CreateNewSubProcess x \"\" --page 1 --print");

                Assert.Contains("visio: window Drawing1 shows page Page-2", output);
                // The link value "1" is the new page's ID: Page-2 has ID 1, as the page listing in
                // the selection test shows.
                Assert.Contains("Prop.DecodedString898 = \"1\"", output);
            }
        }

        [Fact]
        public void SubProcessFromSelectionMovesTheShapesAndTheirGlueToANewPageThatTheSubProcessLinksTo()
        {
            using (AddInSession session = new AddInSession())
            {
                // the add-in's stencil (Collaboration.vss, opened from the current folder) with the sub-process master
                File.WriteAllText(Path.Combine(session.Profile, "Collaboration.vss"),
                    @"{ ""format"": ""VisioStandIn drawing"", ""version"": 1, ""masters"": { ""Sub-Process"": { ""cells"": { ""Width"": ""1 in"" } } } }");
                // Connector shape 3 is glued with its begin on shape 1 and its end on shape 2. All
                // three shapes are selected, and both pages are printed.
                string output = session.RunVisio("--new --drop DecodedString126 1 2 --drop DecodedString131 3 2 --drop DecodedString424 2 2 --glue 3 1 2"
                    + " --select 1,2,3 --ribbon-call CreateSubProcessFromSelection x \"\" --print --page 2 --print");
                // Cuts the log at "> --page 2", so first holds only the print taken before the
                // page switch. If that text is missing, IndexOf returns -1 and Substring throws.
                string first = output.Substring(0, output.IndexOf("> --page 2"));

                // Page-1 keeps only the new sub-process shape, numbered 4 after the three shapes
                // that were moved away, and its link points to page ID 1.
                Assert.Contains("page Page-1 (ID 0), 1 shape(s)", first);
                Assert.Contains("shape 4 Sub-Process master Sub-Process", first);
                Assert.Contains("Prop.DecodedString898 = \"1\"", first);
                Assert.Contains("page Page-2 (ID 1), 3 shape(s)", output);
                // Searching only after first checks the glue as printed on Page-2, which proves
                // the connector kept both ends when it was moved.
                Assert.Contains("glued begin to DecodedString126", output.Substring(first.Length));
                Assert.Contains("glued end to DecodedString131", output.Substring(first.Length));
            }
        }

        [Fact]
        public void LinkToExistingSubProcessOffersTheForegroundPagesAndLinksThePageOfTheTag()
        {
            using (AddInSession session = new AddInSession())
            {
                // The second page is added and page 1 shown again before the drop, so the task
                // sits on Page-1 and LinkToExistingSubProcess gets Page-2 as its tag. The
                // GetPageContent reply is compared as a literal string.
                string output = session.RunVisio("--new --add-page --page 1 --drop DecodedString131 2 2 --select 1 --ribbon-call GetPageContent x \"\" --ribbon-call LinkToExistingSubProcess x Page-2 --print");

                Assert.Contains("GetPageContent(x) = RwRXrFrFrfrGRz", output);
                Assert.Contains("Prop.DecodedString898 = \"1\"", output);
            }
        }

        [Fact]
        public void CommandBarsCreateFromSelectionWaitsForASelection()
        {
            using (AddInSession session = new AddInSession())
            {
                File.WriteAllText(Path.Combine(session.Profile, "Collaboration.vss"),
                    @"{ ""format"": ""VisioStandIn drawing"", ""version"": 1, ""masters"": { ""Sub-Process"": { } } }");
                // an add-in drawing (its version cell); DecodedString879 refreshes the bar's state
                const string Create = " --marker DecodedString879 --button \"BPMN Modeler/Sub-Process/Create From Selection\"";
                string output = session.RunVisio("--auto-answer no --new --drop DecodedString126 1 2 --drop DecodedString131 3 2 --cell TheDoc Prop.Document_VisioVersion 1"
                    + Create + " --select 1,2" + Create + " --print");

                Assert.Contains("button Create From Selection cannot be clicked: it is disabled", output);
                Assert.Contains("click Create From Selection", output);
                Assert.Contains("shape 4 Sub-Process master Sub-Process", output);
                // Two pages: the original one plus the page the selected shapes were moved to.
                Assert.Contains("2 page(s)", output);
            }
        }

        [Fact]
        public void UnlinkSubProcessWritesTheEmptyLink()
        {
            using (AddInSession session = new AddInSession())
            {
                string output = session.RunVisio("--new --drop DecodedString131 2 2 --select 1 --ribbon-call UnlinkSubProcess x \"\" --print");

                // After unlinking, the link row stays and prints with DecodedString110 as its
                // value.
                Assert.Contains("Prop.DecodedString898 = \"DecodedString110\"", output);
            }
        }

        [Fact]
        public void LinkToAnotherPageShowsThePagePickerAndCancelLinksNothing()
        {
            using (AddInSession session = new AddInSession())
            {
                string output = session.RunVisio("--new --drop DecodedString131 2 2 --select 1 --ribbon-call LinkToAnotherPage x \"\" --print");

                Assert.Contains("add-in window: PagePicker", output);
                // No page is picked, so the row must not appear at all, not even with an empty
                // value.
                Assert.DoesNotContain("Prop.DecodedString898", output);
            }
        }

        [Fact]
        public void SubProcessButtonsAreRefusedUnlicensed()
        {
            using (AddInSession session = new AddInSession())
            {
                // Signing in as alice does not license the account. GetEnabled for the
                // from-selection button answers False, and the --bars listing shows the
                // Sub-Process popup disabled.
                string output = session.RunVisio("--page-call LoginWithAuthToken alice --new --ribbon-call GetEnabled BUTTON_NEW_SUBPROCESS_FROM_SELECTION \"\" --bars");

                Assert.Contains("GetEnabled(BUTTON_NEW_SUBPROCESS_FROM_SELECTION) = False", output);
                Assert.Contains("popup \"Sub-Process\" tag=Sub-Process disabled", output);
            }
        }

        [Fact]
        public void ShapeSheetHelpersResetTriggersPickTheFillColourAndRefreshTheToolbar()
        {
            using (AddInSession session = new AddInSession())
            {
                // Addresses shape 1 on Page-1 for the two helpers that act on one shape.
                string shape = Separator + "Page-1" + Separator + "1";
                // --window-answer ok answers any add-in window shown during the run. The two cells
                // are preset to 1 and 0, so the asserts can tell that DecodedString172 was reset
                // and DecodedString173 stayed at 0.
                string output = session.RunVisio("--window-answer ok --new --drop DecodedString131 2 2 --cell 1 DecodedString172 1 --cell 1 DecodedString173 0"
                    + " --marker DecodedString871" + shape + " --marker DecodedString874" + shape + " --marker DecodedString879 --print");

                Assert.Contains("DecodedString172 = DecodedString110", output);
                Assert.Contains("DecodedString173 = 0", output);
                Assert.Contains("FillForegnd = DecodedString8930DecodedString6760DecodedString6760DecodedString894", output);
                Assert.Contains("event MarkerEvent #", output);
                // Carriage returns are stripped, so the handler count and the ribbon invalidation
                // must be on adjacent lines in this order on any line-ending style.
                Assert.Contains("DecodedString879 (2 handlers)\nvisio: ribbon invalidated", output.Replace("\r", ""));
            }
        }

        [Fact]
        public void MarkerNamesThePageAndTheShapeAlsoWhenAnotherPageIsShown()
        {
            using (AddInSession session = new AddInSession())
            {
                // The shape is dropped after --add-page, so it lives on Page-2. Page 1 is shown
                // when the marker runs, so the marker can only reach the shape through the page
                // name it carries. The escaped quotes make the first cell a string formula.
                string output = session.RunVisio("--new --add-page --drop DecodedString131 3 3 --cell 1 DecodedString895 \"\\\"DecodedString551\\\"\" --cell 1 DecodedString896 7"
                    + " --page 1 --marker DecodedString873" + Separator + "Page-2" + Separator + "1 --page 2 --print");

                // DecodedString896 was set to 7; reading DecodedString110 afterwards shows that
                // the marker reached the shape on the page that was not shown.
                Assert.Contains("DecodedString896 = DecodedString110", output);
            }
        }

        [Fact]
        public void ContainerFormulasReachTheShapesWithinThePoolOnly()
        {
            using (AddInSession session = new AddInSession())
            {
                // Shape 1 is the DecodedString116 with DecodedString447 set. Shape 2 is dropped at
                // the same point as shape 1, and shape 3 is dropped four units higher. All three
                // start with DecodedString170 = 0.
                string output = session.RunVisio("--new --drop DecodedString116 4 4 --drop DecodedString131 4 4 --drop DecodedString131 4 8"
                    + " --cell 1 DecodedString447 \"\\\"DecodedString115\\\"\" --cell 1 DecodedString170 0 --cell 2 DecodedString170 0 --cell 3 DecodedString170 0"
                    + " --marker DecodedString876" + Separator + "Page-1" + Separator + "1 --print");

                // Two shapes get formulas, one referring to Sheet.2 and one to Sheet.1. The third
                // keeps 0, which the final assert requires.
                Assert.Contains("DecodedString170 = DecodedString110Sheet.2DecodedString718", output);
                Assert.Contains("DecodedString170 = DecodedString714Sheet.1DecodedString707", output);
                Assert.Contains("DecodedString170 = 0", output);
            }
        }
    }
}
