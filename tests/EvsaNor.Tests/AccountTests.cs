using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Xunit;
using ZenvoNia.API;
using ZenvoNia.Models;
using ZenvoNia.WebBrowser;

namespace EvsaNor.Tests
{
    /// <summary>
    /// Sign-in, about, help, quick reference, upgrade, feedback and save to cloud as a user runs
    /// them in Visio (through the ribbon's callbacks).
    /// </summary>
    public class AccountTests
    {
        /// <summary>
        /// Signs in with an auth token and opens a new drawing. The trailing space lets further
        /// steps be appended directly.
        /// </summary>
        private const string SignedIn = "--page-call LoginWithAuthToken alice --new ";

        /// <summary>
        /// Builds a navigation.xml with a single link whose element name wraps the id. As the
        /// assertions show, {base} ends up as the session's server address; for example, a link to
        /// help.html opens at session.Url + "help.html".
        /// </summary>
        private static string Link(string id, string page)
        {
            string element = "DecodedString1147" + id + "DecodedString1148";
            return "<DecodedString1098><" + element + ">{base}" + page + "</" + element + "></DecodedString1098>";
        }

        [Fact]
        public void SignInOpensTheLoginPageAndTheRefusedTrialOpensTheTrialPage()
        {
            using (AddInSession session = new AddInSession())
            {
                string output = session.RunVisio(SignedIn + "--ribbon-call ActivateModeler ActivateModeler \"\"");

                Assert.Contains("LoginWindow 'BPMN Modeler' at " + session.Url + "DecodedString1133DecodedString1060", output);
                Assert.Contains("You have no subscription to BPMN Modeler.", output);
                string trialPage = "LoginWindow 'BPMN Modeler' at " + session.Url + "DecodedString1134DecodedString1060";
                // Counts occurrences by splitting: two occurrences give three pieces, and 3 - 1 =
                // 2. The trial page must therefore open exactly twice.
                Assert.Equal(2, output.Split(new[] { trialPage }, StringSplitOptions.None).Length - 1);
                Assert.Contains("DecodedString1135triso-bpmn-2-0-modeler", output);
            }
        }

        [Fact]
        public void AboutBoxShowsTheSignedInUnlicensedUser()
        {
            using (AddInSession session = new AddInSession())
            {
                string output = session.RunVisio(SignedIn + "--ribbon-call ShowAboutDialog ShowAboutDialog \"\"");

                Assert.Contains("AboutBox 'About BPMN Modeler'", output);
                Assert.Contains("Signed in as: alice (alice@localhost) Licence: Not licensed", output);
            }
        }

        [Fact]
        public void AboutSimulationOpens()
        {
            using (AddInSession session = new AddInSession())
            {
                Assert.Contains("AboutSimulation 'About Process Simulation'", session.RunVisio("--new --ribbon-call ShowAboutSimulation ShowAboutSimulation \"\""));
            }
        }

        [Fact]
        public void QuickReferenceOpensItsLinkWhichTheServerServes()
        {
            using (AddInSession session = new AddInSession())
            {
                // No navigation.xml is written here, so the session's own navigation supplies the
                // quick reference link.
                string output = session.RunVisio(SignedIn + "--ribbon-call ShowBpmnQuickReference ShowBpmnQuickReference \"\"");

                Assert.Contains("InlineCefBrowser 'Report an Issue - BPMN Modeler' at " + session.Url + "quick-reference.html", output);
                // Fetched separately to show the server itself serves the linked page, whose
                // heading is the file name.
                Assert.Contains("<h1>quick-reference.html</h1>", new WebClient().DownloadString(session.Url + "quick-reference.html"));
            }
        }

        [Fact]
        public void QuickReferenceWithoutItsLinkSaysSo()
        {
            using (AddInSession session = new AddInSession())
            {
                // Only a link under another id is present, so the quick reference lookup finds
                // nothing.
                File.WriteAllText(Path.Combine(session.DataFolder, "navigation.xml"), Link("1234", "other.html"));

                string output = session.RunVisio(SignedIn + "--ribbon-call ShowBpmnQuickReference ShowBpmnQuickReference \"\"");

                Assert.Contains("Unable to find page URL.", output);
                Assert.DoesNotContain("InlineCefBrowser", output);
            }
        }

        [Fact]
        public void HelpOpensTheProductsHelpLink()
        {
            using (AddInSession session = new AddInSession())
            {
                File.WriteAllText(Path.Combine(session.DataFolder, "navigation.xml"), Link("DecodedString1800triso-bpmn-2-0-modeler", "help.html"));

                string output = session.RunVisio(SignedIn + "--ribbon-call ShowHelp ShowHelp \"\"");

                Assert.Contains("InlineCefBrowser 'BPMN ModelerDecodedString2116' at " + session.Url + "help.html", output);
            }
        }

        [Fact]
        public void UpgradeMembershipAndBuyOpenTheUpgradeLinkWithTheirSku()
        {
            using (AddInSession session = new AddInSession())
            {
                File.WriteAllText(Path.Combine(session.DataFolder, "navigation.xml"), Link("UPGRADE_MEMBERSHIP_WPP_OB", "upgrade.html"));

                // Both callbacks resolve the same upgrade link. Only the sku query parameter tells
                // them apart.
                string output = session.RunVisio(SignedIn + "--ribbon-call BuySubscription BuySubscription \"\" --ribbon-call BuyBpSimSubscription buy buy");

                Assert.Contains("'Upgrade membership - BPMN Modeler' at " + session.Url + "upgrade.html?sku=triso-bpmn-2-0-modeler", output);
                Assert.Contains("InlineCefBrowser 'BPMN Modeler' at " + session.Url + "upgrade.html?sku=dt", output);
            }
        }

        [Fact]
        public void FeedbackSendsTheTypedMessageWithTheDrawingAndRefusesAnEmptyOne()
        {
            using (AddInSession session = new AddInSession())
            {
                // The drawing is saved first so the feedback can attach it. The first OK press
                // with no message is refused, and the second, after typing, sends.
                string drawing = Path.Combine(session.Profile, "d.vsdx");
                // the form's controls by their names: GetString216 its OK button, GetString218 its message
                string output = session.RunVisio(SignedIn + "--save \"" + drawing + "\" --ribbon-call ShowFeedback feedback feedback "
                    + "--window-press GetString216 --window-type GetString218 hello --window-press GetString216");

                Assert.Contains("Enter message feedback.", output);
                Assert.Contains("Message Sent", output);
                // Single fails unless exactly one report folder was written, so the refused press
                // must not have sent anything.
                string report = Directory.GetDirectories(Path.Combine(session.DataFolder, "feedback")).Single();
                Assert.EndsWith("<br />Message: hello", File.ReadAllText(Path.Combine(report, "message.txt")));
                Assert.Equal(File.ReadAllText(drawing), File.ReadAllText(Path.Combine(report, "file2")));
            }
        }

        [Fact]
        public void PreferencesKeepTheProxyAndOptInAndSignOutEndsTheSignIn()
        {
            using (AddInSession session = new AddInSession())
            {
                // the form's controls by their names: axl proxy address, axa its user, axk opt-in, awj OK, awu sign out
                string output = session.RunVisio(SignedIn + "--window-answer yes --ribbon-call ShowUserPreferences ShowUserPreferences \"\" --window-type axl http://127.0.0.1:3128 "
                    + "--window-type axa bob --window-press axk --window-press awj --ribbon-call ShowUserPreferences ShowUserPreferences \"\" --window-press awu");

                string settings = File.ReadAllText(Path.Combine(session.Profile, "EvsaNor", "user-settings.xml"));
                Assert.Contains("key=\"proxyAddress\" value=\"http://127.0.0.1:3128\"", settings);
                Assert.Contains("key=\"OptIn\" value=\"True\"", settings);
                Assert.DoesNotContain("value=\"bob\"", settings);                            // the user name is stored encrypted
                Assert.Contains("  http://127.0.0.1:3128", output);                           // read back when the form opens again
                Assert.Contains("key=\"DecodedString1119\" value=\"DecodedString110\"", settings); // sign-out: no login cache
                Assert.DoesNotContain("ConnectedURL", settings);                              // nor the user's service address
                // Searching only after the sign-out press skips the login window opened at start.
                // If "pressed awu" never appears, IndexOf gives -1 and Substring throws, failing
                // the test.
                Assert.Contains("add-in window: LoginWindow", output.Substring(output.IndexOf("pressed awu")));  // signs in again
            }
        }

        [Fact]
        public void SaveToCloudOpensTheRepositoryWindow()
        {
            using (AddInSession session = new AddInSession())
            {
                // The wait gives the repository window time to open before the run ends.
                string output = session.RunVisio(SignedIn + "--ribbon-call SaveToCloudRespository SaveToCloudRespository \"\" --wait 1");

                Assert.Contains("add-in window: RepositoryDialog 'Repository'", output);
            }
        }
    }

    /// <summary>
    /// The service client's own rules, and the jobs' work behind their windows (the repository
    /// window's save, the preferences' sign-out), in this process.
    /// </summary>
    public class AccountClientTests : IClassFixture<AccountClientTests.Client>
    {
        /// <summary>
        /// The one fixture instance xUnit creates for this class, shared by all its tests. Sign-in
        /// state carries over between them.
        /// </summary>
        private readonly Client _client;

        public AccountClientTests(Client client)
        {
            _client = client;
        }

        [Fact]
        public void SignedUrlCarriesTheHmacOfThePathAndTheUnescapedParameters()
        {
            string url = _client.Sign("a/DecodedString1086", new Dictionary<string, string> { { "m", "b c" } });

            // In the URL the space in the parameter value is escaped as %20. The api key parameter
            // is TestProduct's "key".
            string prefix = _client.Session.Url + "a/DecodedString1086DecodedString1060mDecodedString111b%20cDecodedString1059DecodedString1157DecodedString111key";
            Assert.StartsWith(prefix, url);
            string[] rest = url.Substring(prefix.Length).Split(new[] { "DecodedString1160" }, StringSplitOptions.None);
            // The timestamp is read back from the URL because the signed text includes it and the
            // test cannot predict it.
            string time = Uri.UnescapeDataString(rest[0].Replace("DecodedString1059DecodedString1158DecodedString111", ""));
            string signed = "DecodedString1151DecodedString150DecodedString1086DecodedString150mDecodedString111b cDecodedString1059"
                + "DecodedString1157DecodedString111keyDecodedString1059DecodedString1158DecodedString111" + time;
            // The HMAC key is TestProduct's private key. The signed text holds the parameter
            // unescaped ("b c"), so a match proves signing happens before escaping.
            byte[] hash = new HMACSHA256(Encoding.UTF8.GetBytes("secret")).ComputeHash(Encoding.UTF8.GetBytes(signed));
            Assert.Equal(Convert.ToBase64String(hash), Uri.UnescapeDataString(rest[1]));
        }

        [Fact]
        public void SignInHandsTheSessionCookieToTheBrowserAndSignOutEndsTheSession()
        {
            Assert.True(_client.Login("alice"));
            // Sign-in must place the session cookie in the embedded browser's cookie store for the
            // server's address.
            Assert.Contains("GarlatorSession=", CommonGARLATORServiceClient.RetrieveCefCookiesForUrl(_client.Session.Url));
            Assert.Equal("alice@localhost", _client.GetUserInfo(true).Email);

            _client.Logout();

            // After Logout the server no longer knows the session, so user info comes back null.
            Assert.Null(_client.GetUserInfo(true));
        }

        [Fact]
        public void SaveToCloudStoresTheModelInTheChosenFolder()
        {
            // Takes the first repository and the first folder in it, whatever the server lists
            // first.
            string repository = _client.GetRepositories().SelectSingleNode("//*[@DecodedString209]/@DecodedString209").Value;
            string folder = _client.GetRepositoryContent(repository).SelectSingleNode("//*[@DecodedString1092]/@DecodedString1092").Value;

            _client.UploadFiles(folder, new[] { new UploadFile { Name = "DecodedString1106", Filename = "order.json", Stream = new MemoryStream(Encoding.UTF8.GetBytes("{}")) } }, null);

            XmlNode saved = _client.GetRepositoryContent(repository, folder).SelectSingleNode("//*[@DecodedString1092]");
            // Lists the folder again and downloads the saved item from the address in its
            // attribute. Getting "{}" back shows the uploaded bytes were stored unchanged.
            Assert.Equal("{}", new WebClient().DownloadString(saved.Attributes["DecodedString1092"].Value));
        }

        /// <summary>
        /// The client of a product of its own, against a service replacement of its own.
        /// </summary>
        public sealed class Client : CommonGARLATORServiceClient, IDisposable
        {
            /// <summary>
            /// xUnit needs a public parameterless constructor. It chains so that one session is
            /// created and reaches both Configure and Session.
            /// </summary>
            public Client() : this(new AddInSession())
            {
            }

            /// <summary>
            /// Configure runs in the base initializer, so the config location and proxy manager are
            /// set before the base constructor starts.
            /// </summary>
            private Client(AddInSession session) : base(Configure(session))
            {
                Session = session;
                // The product holds a reference back to this client, and the client reads its keys
                // and SKU from it.
                Product = new TestProduct { Client = this };
            }

            public AddInSession Session { get; private set; }

            public string Sign(string path, Dictionary<string, string> parameters)
            {
                return SignUrl(path, parameters, false);
            }

            private static string Configure(AddInSession session)
            {
                // Points the configuration folder into the session's profile, so settings stay
                // inside this session's folder.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", session.Profile);
                ProxyManager.InitializeInstance(ZenvoNia.Models.Configuration.Instance);
                return session.Url;
            }

            /// <summary>
            /// xUnit disposes the fixture after the class's last test, which ends the session and
            /// its server.
            /// </summary>
            public void Dispose()
            {
                Session.Dispose();
            }
        }

        /// <summary>
        /// Fixed answers that make signatures reproducible: "key" and "secret" are the values the
        /// signing test recomputes with. Handle, file and subscription members return empty values.
        /// </summary>
        private sealed class TestProduct : Product
        {
            public override IntPtr GetHandle() { return IntPtr.Zero; }
            public override string GetApiKey() { return "key"; }
            public override string GetPrivateKey() { return "secret"; }
            public override string GetProductSKU() { return "sku"; }
            public override string GetAdditionalSubscriptionsSKU() { return null; }
            public override Dictionary<string, string> GetAdditionalSubscriptions() { return new Dictionary<string, string>(); }
            public override string getCurrentFileName() { return null; }
            public override FileStream GetCurrentFileStream() { return null; }
            public override void SaveActiveDocument() { }
        }
    }
}
