using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace EvsaNor.Tests
{
    /// <summary>
    /// Document upgrade: Visio started with /ValidationEnabled creates a drawing from an older one
    /// (DocumentCreated); the add-in asks, then runs the To* upgrades above its version.
    /// </summary>
    public class DocumentUpgradeTests
    {
        // The add-in's stencil (opened by the add-in from the current folder): masters the upgrades drop.
        private const string Stencil = @"{ ""format"": ""VisioStandIn drawing"", ""version"": 1,
  ""documentSheet"": { ""cells"": { ""Prop.Document_VisioVersion"": ""\""5.0.3;5.0.3\"""" } },
  ""masters"": { ""attachment"": { ""shapes"": [ { ""id"": 2, ""name"": ""clip"", ""nameU"": ""clip"", ""shapes"": [ { ""id"": 3, ""name"": ""pin"", ""nameU"": ""pin"" } ] } ] }, ""newCommentIcon"": { } } }";

        // A drawing at a version: a page sheet with rows that upgrades drop or hide, a task that is a
        // call activity and transaction, a pool whose empty inner pool shape becomes its container,
        // a shape without master that gets an attachment, and the unlicensed watermark it was saved with. Masters carry BEGIN_MASTERS_LIST (no sub-shapes).
        private static string Drawing(string version, string silentUpgrade)
        {
            return @"{ ""format"": ""VisioStandIn drawing"", ""version"": 1,
  ""documentSheet"": { ""cells"": { ""Prop.Document_VisioVersion"": ""\""" + version + ";" + version + @"\""""" + silentUpgrade + @" } },
  ""masters"": {
    ""Task"": { ""cells"": { ""EventDrop"": ""BEGIN_MASTERS_LIST()"", ""Prop.Activity_Type"": ""\""Task\"""", ""Prop.SubProcess_SecondType"": ""\""None\"""", ""Prop.SubProcess_IsAdhoc"": ""FALSE"" } },
    ""Pool"": { ""cells"": { ""EventDrop"": ""BEGIN_MASTERS_LIST()"" } } },
  ""pages"": [ { ""id"": 0, ""name"": ""Page-1"", ""nameU"": ""Page-1"",
    ""pageSheet"": { ""cells"": { ""Prop.Process_Name"": ""\""p\"""", ""Actions.properties"": ""0"", ""Actions.elementTypeTitle"": ""0"" } },
    ""shapes"": [
      { ""id"": 1, ""name"": ""Task"", ""nameU"": ""Task"", ""master"": ""Task"", ""cells"": { ""Prop.SubProcess_Type"": ""\""CallActivity\"""", ""Prop.SubProcess_IsTransaction"": ""TRUE"" } },
      { ""id"": 2, ""name"": ""Pool"", ""nameU"": ""Pool"", ""master"": ""Pool"", ""shapes"": [ { ""id"": 3, ""name"": ""Pool"", ""nameU"": ""Pool"" } ] },
      { ""id"": 5, ""name"": ""Annotation.5"", ""nameU"": ""Annotation.5"", ""cells"": { ""Prop.StencilVersion"": ""\""4.3.0\"""" } },
      { ""id"": 9, ""name"": ""Sheet.9"", ""nameU"": ""Sheet.9"", ""cells"": { ""Prop.WatermarkLogo"": ""\""BPMN Modeler\"""" } } ] } ] }";
        }

        private static string Run(AddInSession session, string answer, params string[] drawings)
        {
            File.WriteAllText(Path.Combine(session.Profile, "Collaboration.vss"), Stencil);
            string requests = "/ValidationEnabled --auto-answer no --window-answer " + answer;
            for (int i = 0; i < drawings.Length; i++)
            {
                File.WriteAllText(Path.Combine(session.Profile, "old" + i + ".json"), drawings[i]);
                requests += " --new old" + i + ".json --print";
            }
            return session.RunVisio(requests);
        }

        private static int Prompts(string output)
        {
            return Regex.Matches(output, "add-in window: MessageBoxForm .BPMN Modeler.").Count;
        }

        [Fact]
        public void YesUpgradesAnOlderDrawingToTheNewestVersion()
        {
            using (AddInSession session = new AddInSession())
            {
                string output = Run(session, "yes", Drawing("4.3.0", ""));

                Assert.Contains("add-in window 'BPMN Modeler' closed: Yes", output);
                Assert.Contains("Prop.Document_VisioVersion = \"4.3.0;5.0.3\"", output);
                Assert.Contains("Prop.Process_Name.Invisible = TRUE", output);           // To4_3_1: page props hidden
                Assert.DoesNotContain("Actions.properties", output);                      // To4_3_7
                Assert.DoesNotContain("Actions.elementTypeTitle = 0", output);            // To5_0_2, page
                Assert.Contains("Prop.Activity_Type = \"Sub-Process\"", output);          // To5_0_2, call activity
                Assert.Contains("Prop.SubProcess_SecondType = \"Transaction\"", output);
                Assert.Contains("shape 3 Container", output);                             // To5_0_3, pool
                Assert.Contains("Prop.StencilVersion = \"5.0.3\"", output);               // a shape without master
                Assert.Contains("Width = 3MM*Sheet.5!User.HasAttachment", output);        // To4_3_2: its attachment, plain cells
                Assert.DoesNotContain("add-in error in DocumentCreated", output);         // (ShapeAdded of the attachment: cut)
            }
        }

        [Fact]
        public void NoLeavesTheDrawingAndTheNewestIsNotAsked()
        {
            using (AddInSession session = new AddInSession())
            {
                string output = Run(session, "no", Drawing("4.3.0", ""), Drawing("5.0.3", ""));

                Assert.Equal(1, Prompts(output));
                Assert.Contains("Prop.Document_VisioVersion = \"4.3.0;4.3.0\"", output);
                Assert.Contains("Prop.Document_VisioVersion = \"5.0.3;5.0.3\"", output);
                Assert.Equal(2, Regex.Matches(output, "Actions.properties = 0").Count);
                Assert.Contains("shape 3 Pool", output);
                Assert.DoesNotContain("Container", output);
            }
        }

        [Fact]
        public void BelowVersionFourIsRefusedOnTheVisioThatCannotRunTheOldUpgrade()
        {
            using (AddInSession session = new AddInSession())
            {
                string output = Run(session, "yes", Drawing("3.0.0", ""));             // the stand-in is Visio 15.0

                Assert.Contains("This document is too old to be upgraded in this version of Visio.", output);
                Assert.Contains("Prop.Document_VisioVersion = \"3.0.0;3.0.0\"", output);
                Assert.DoesNotContain("Prop.SilentUpgrade", output);                      // refused before the old upgrade starts
            }
        }

        [Fact]
        public void SilentDrawingRunsOnlyTheUpgradesAboveItsVersion()
        {
            using (AddInSession session = new AddInSession())
            {
                string output = Run(session, "no", Drawing("4.3.6", @", ""Prop.SilentUpgrade"": ""TRUE"""));

                Assert.Equal(0, Prompts(output));
                Assert.Contains("Prop.Document_VisioVersion = \"4.3.6;5.0.3\"", output);
                Assert.DoesNotContain("Prop.SilentUpgrade", output);                      // cleared after the upgrade
                Assert.DoesNotContain("Prop.Process_Name.Invisible", output);             // To4_3_1 not run
                Assert.DoesNotContain("Actions.properties", output);                      // To4_3_7 run
                Assert.Contains("shape 3 Container", output);                             // To5_0_3 run
            }
        }
    }
}
