/*
 * Wraps the shared service client for a Visio add-in as a single instance. Initialize must run
 * once before Instance is read, and it installs a process-wide certificate check. Init tries an
 * automatic login and, when no user info results, sends InitUI to the UI thread. InitUI shows or
 * refreshes a renewal form based on the subscription expiry, and logout runs it again.
 * PostFileToService works on a temp copy of the document: it may convert it to the extension for
 * the running Visio version, transform it and gzip it. It then sends the copy as multipart form
 * data and returns the parsed XML reply.
 */
using System;
using System.Net;
using System.Xml;
using ZenvoNia.API;
using ZenvoNia.Interfaces;
using ZenvoNia.Managers;
using ZenvoNia.Models;
using EvsaNor.Forms;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;
using System.Web;
using ZenvoNia.Actions;
using ZenvoNia.WebBrowser;
using System.IO;
using System.Text;
using System.IO.Compression;
using System.Windows.Forms;
using EvsaNor.Utils;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Xsl;
using System.Xml.XPath;
using Path = System.IO.Path;
using Visio = Microsoft.Office.Interop.Visio;

namespace EvsaNor.API
{
    using Configuration = ZenvoNia.Models.Configuration;

    public class VisioGarlatorServiceClient : CommonGARLATORServiceClient
    {
        /// <summary>
        /// Last renewal form opened by InitUI. It is kept so that a later InitUI call refreshes the
        /// visible form instead of opening a second one.
        /// </summary>
        private RenewalForm renewalForm = null;

        #region Fields
        /// <summary>
        /// Set once by Initialize. Instance throws until it is set, and Initialize throws if it is
        /// called again.
        /// </summary>
        private static VisioGarlatorServiceClient instance;
        /// <summary>
        /// Static and assigned to the ServicePointManager hook, so it applies to every
        /// HttpWebRequest in the AppDomain, not just this client's requests.
        /// </summary>
        private static RemoteCertificateValidationCallback RemoteCertValidate;
        /// <summary>
        /// Starts true, so the client reports that it is initializing from construction until the
        /// finally block in Init clears the flag.
        /// </summary>
        private bool initializing = true;
        #endregion
        #region Properties
        public Configuration Configuration
        {
            get { return this._configuration; }
        }

        public bool Initializing
        {
            get { return initializing; }
            set { initializing = value; }
        }

        public string Frameworks { get; set; }
        #endregion

        private Visio.Application _visioApplication;
        private Configuration _configuration;

        public Visio.Application VisioApplication
        {
            get { return _visioApplication; }
        }

        #region Singleton methods
        /// <summary>
        /// Reached only through Initialize. The validation delegate is created on the first
        /// construction and reused, then installed globally before the Visio application and
        /// configuration are stored.
        /// </summary>
        private VisioGarlatorServiceClient(string url, Visio.Application visioApplication, Configuration configuration)
            : base(url)
        {
            if (RemoteCertValidate == null)
            {
                RemoteCertValidate = new RemoteCertificateValidationCallback(RemoteCertValidationCallback);
            }

            ServicePointManager.ServerCertificateValidationCallback = RemoteCertValidate;
            
            _visioApplication = visioApplication;
            _configuration = configuration;
        }

        public static VisioGarlatorServiceClient Instance
        {
            get
            {
                if (instance == null)
                {
                    throw new Exception(VisioGarlatorUtils.SERVICE_NO_INIT);
                }
                return instance;
            }
        }

        /// <summary>
        /// A second call throws SERVICE_ALREADY_INIT instead of replacing the instance, so the URL,
        /// Visio application and configuration from the first call stay in effect.
        /// </summary>
        public static VisioGarlatorServiceClient Initialize(string url, Visio.Application visioApplication, Configuration configuration)
        {
            if (instance != null)
            {
                throw new Exception(VisioGarlatorUtils.SERVICE_ALREADY_INIT);
            }
            instance = new VisioGarlatorServiceClient(url, visioApplication, configuration);
            return instance;
        }
        #endregion
        /// <summary>
        /// Runs auto-login, then reads the user info. When no user is known, InitUI is invoked on
        /// the UI target, and its no-user branch opens the renewal form. Any exception from login
        /// or from the UI call is discarded, and Initializing is reset in the finally block whether
        /// or not these steps succeeded.
        /// </summary>
        public void Init()
        {
            Initializing = true;

            try
            {
                try
                {
                    new AutoLoginAction(this, true).Run();

                    UserInfo userInfo = this.GetUserInfo();

                    if (userInfo == null)
                    {
                        UIInvocationTarget.Invoke(new UiCallback(InitUI));
                    }
                }
                catch (Exception){  }
            }
            finally
            {
                Initializing = false;
            }
        }

        /// <summary>
        /// Override of the base hook that receives the fetched user info. It first refreshes the
        /// renewal UI and ignores any failure there, then loads the navigation and service
        /// definitions.
        /// </summary>
        protected override void GetAdditionalUserInfo(UserInfo userInfo)
        {
            try
            {
                UIInvocationTarget.Invoke(new UiCallback(this.InitUI));
            }
            catch (Exception) { }

            //Fetch version dependent definitions
            GetNavigationDefinitions();
            GetServiceDefinitions();
        }

        /// <summary>
        /// Returns false when either link is absent. Otherwise it returns true when no user is
        /// known or the user lacks the BPSIM subscription. For subscribers it returns true only if
        /// the expiry is within 30 days, and false when no expiry date is known. Example: an expiry
        /// 20 days ahead gives 20 &lt;= 30, so true; 45 days ahead gives false; an expiry already
        /// past gives a negative count, so true.
        /// </summary>
        public bool GetBuyBpSimGroupVisible()
        {
            if( GetLinkById(VisioGarlatorUtils.GET_BP_SIM_ID) == null || GetLinkById(VisioGarlatorUtils.GET_RES_OPT_ID) == null) {
                return false;
            }
            if (UserInfo == null) {
                return true;
            }

            DateTime? expiry = UserInfo.GetSubscriptionExpiration(VisioGarlatorUtils.BPSIM_SKU);
            if (UserInfo.HasSubscription(VisioGarlatorUtils.BPSIM_SKU))
            {
                if (expiry.HasValue)
                {
                    return expiry.Value.Subtract(DateTime.Now).TotalDays <= 30;
                }
                else
                {
                    return false;
                }
            }
            return true;

        }

 
        /// <summary>
        /// Handles three cases. If a renewal form is visible, its status is refreshed. If a user is
        /// known, a form opens only when the product's expiry exists and is at most 30 whole days
        /// away; Math.Floor makes 30.9 days count as 30, so that case opens the form. With no user,
        /// a form is opened. A known user with no expiry date for the product gets no form.
        /// </summary>
        private void InitUI()
        {

            if (renewalForm != null && renewalForm.Visible)
            {
                renewalForm.UpdateStatus();

            }
            else if (UserInfo != null)
            {
                DateTime? expiry = UserInfo.GetSubscriptionExpiration(Product.GetProductSKU());
                if (expiry.HasValue)
                {
                    double days = Math.Floor(expiry.Value.Subtract(DateTime.Now).TotalDays);

                    if (days <= 30)
                    {
                        renewalForm = new RenewalForm(_visioApplication, this);

                        // The form's owner is the active Visio window, falling back to the
                        // application's Window property when no window is active.
                        renewalForm.Show(new ActiveWindowWrapper(_visioApplication.ActiveWindow != null ? _visioApplication.ActiveWindow : _visioApplication.Window));
                    }
                }
            }
            else
            {

                renewalForm = new RenewalForm(_visioApplication, this);

                // Same owner choice as above: the active window, or the application's Window when
                // none is active.
                renewalForm.Show(new ActiveWindowWrapper(_visioApplication.ActiveWindow != null ? _visioApplication.ActiveWindow : _visioApplication.Window));
            }
        }

        /// <summary>
        /// After the base logout, InitUI is re-run on the UI target so the renewal form is
        /// refreshed or opened for the new sign-in state.
        /// </summary>
        public override void Logout()
        {
            base.Logout();
            UIInvocationTarget.Invoke(new UiCallback(this.InitUI));
        }

        /// <summary>
        /// Uploads a temp copy, so the open document's file is not written to. Visio events are
        /// disabled while the copy is prepared. The finally block re-enables them, closes the file
        /// stream and deletes the temp paths. A WebException is rethrown as the service exception
        /// built from it.
        /// </summary>
        public XmlDocument PostFileToService(ProgressMonitor progressMonitor, string postUrl, Document document)
        {
            string tmpFileName = null;
            string copyFileName = null;
            FileStream fileStream = null;
            try
            {
                VisioApplication.EventsEnabled = 0;

                tmpFileName = Path.GetTempFileName();
                // Keeps the first temp path, because tmpFileName is replaced by the converted
                // file's path when a conversion happens. Both paths are deleted in finally.
                copyFileName = tmpFileName;
                File.Copy(document.FullName, tmpFileName, true);
                FileInfo temp = new FileInfo(tmpFileName);
                // File.Copy carries over the source's read-only attribute. It is cleared here so
                // the copy can later be rewritten by the transform and gzip steps and then
                // deleted.
                if (temp.IsReadOnly)
                {
                    temp.IsReadOnly = false;
                }

                // Takes everything before the last directory separator, then appends the target
                // extension; the result is sent as the form parameter. Example: a document at
                // C:\d\a.vsd gives "C:\d" followed by the extension.
                string parameters = document.FullName.Substring(0, document.FullName.LastIndexOf(Path.DirectorySeparatorChar));
                // Get the correct extension based on the Application Version
                string visioExt = document.Application.Version.StartsWith("15") ? VisioGarlatorUtils.VISIO2013_EXTENSION : VisioGarlatorUtils.DEFAULT_EXTENSION;
                // When the document's extension differs from the target one, the temp copy is
                // opened hidden, minimised and with macros off. It is saved under the new
                // extension and closed, so tmpFileName then names the converted file.
                if (!document.FullName.EndsWith(visioExt, StringComparison.OrdinalIgnoreCase))
                {
                    Document temporaryDocument = VisioApplication.Documents.OpenEx(tmpFileName, (short)(VisOpenSaveArgs.visOpenMacrosDisabled | VisOpenSaveArgs.visOpenHidden | VisOpenSaveArgs.visOpenMinimized));
                    tmpFileName = Path.ChangeExtension(tmpFileName, visioExt);
                    temporaryDocument.SaveAs(tmpFileName);
                    temporaryDocument.Close();
                }
                parameters += visioExt;

                Dictionary<string, string> headerValues = new Dictionary<string, string>();

                headerValues.Add(VisioGarlatorUtils.CLIENT_TYPE_HEADER, VisioGarlatorUtils.CLIENT_TYPE_HEADER_VALUE);

                // The request targets postUrl, signed together with the client-type header value.
                ProxiedHttpWebRequest proxiedHttpWebRequest = CreateHttpWebRequest(SignUrl(postUrl, headerValues, true));

                // The option defaults to NO when unset, so the stylesheet is applied only when the
                // value is exactly YES.
                bool autoFormat = _configuration.GetUserValue(VisioGarlatorUtils.AUTO_FORMAT_DIAGRAM, VisioGarlatorUtils.NO).Equals(VisioGarlatorUtils.YES);
                // If the option to autoformat the Visio file is Yes, apply the XSL style sheet
                if (autoFormat)
                {
                    ApplyXSLStyleSheet(tmpFileName);
                }

                // Compression defaults to YES, so the file is gzipped unless the user stored
                // another value. The Content-Encoding header is added to match.
                bool compress = _configuration.GetUserValue(VisioGarlatorUtils.COMPRESSION, VisioGarlatorUtils.YES).Equals(VisioGarlatorUtils.YES);

                // If the option to compress the Visio file is Yes, compress it
                if (compress)
                {
                    proxiedHttpWebRequest.ProxiedRequest.Headers.Add(VisioGarlatorUtils.CONTENT_ENCODING, VisioGarlatorUtils.ENCODING_GZIP);
                    CompressWithGZIP(tmpFileName);
                }

                proxiedHttpWebRequest.ProxiedRequest.Method = VisioGarlatorUtils.POST_METHOD;
                proxiedHttpWebRequest.ProxiedRequest.Accept = VisioGarlatorUtils.CONTENT_TYPE_APPLICATION_XML;
                // Turning off Expect: 100-continue sends the body without first waiting for an
                // interim 100 response. Turning off keep-alive closes the connection after this
                // request.
                proxiedHttpWebRequest.ProxiedRequest.ServicePoint.Expect100Continue = false;
                proxiedHttpWebRequest.ProxiedRequest.KeepAlive = false;

                string boundaryPrefix = VisioGarlatorUtils.BOUNDARY_PREFIX;
                DateTime now = DateTime.Now;
                long ticks = now.Ticks;
                // The boundary is the prefix followed by the current tick count formatted with
                // HttpUtils.StringFormat, so it differs between calls.
                string boundary = boundaryPrefix + ticks.ToString(HttpUtils.StringFormat);

                proxiedHttpWebRequest.ProxiedRequest.ContentType = VisioGarlatorUtils.MULTIPART_FORM_DATA + boundary;

                byte[] boundarybytes = System.Text.Encoding.ASCII.GetBytes(VisioGarlatorUtils.NEW_LINE + boundary + VisioGarlatorUtils.DASH + VisioGarlatorUtils.DASH + VisioGarlatorUtils.RETURN);
                const string parameterTemplate = VisioGarlatorUtils.FORM_DATA + VisioGarlatorUtils.SEMI_COLON_SPC
                        + VisioGarlatorUtils.NAME + VisioGarlatorUtils.EQUAL + VisioGarlatorUtils.QUOTES + VisioGarlatorUtils.PARAMETERS_PARAMETER_NAME + VisioGarlatorUtils.QUOTES
                        + VisioGarlatorUtils.SEMI_COLON_SPC + VisioGarlatorUtils.RETURN + VisioGarlatorUtils.RETURN + VisioGarlatorUtils.PARAMETER_FORMAT + VisioGarlatorUtils.RETURN + VisioGarlatorUtils.RETURN;

                string parameterString = String.Format(parameterTemplate, VisioGarlatorUtils.PARAMETERS_PARAMETER_NAME, parameters);
                byte[] parameterbytes = System.Text.Encoding.UTF8.GetBytes(parameterString);

                FileInfo fileInfo = new FileInfo(tmpFileName);
                // The declared length adds four parts: the size of the file as it is after the
                // transform and gzip steps (read now), the parameter bytes, two boundary byte
                // arrays and 2 more bytes. The timeout of Int32.MaxValue milliseconds is roughly
                // 24.8 days.
                proxiedHttpWebRequest.ProxiedRequest.ContentLength = fileInfo.Length + parameterbytes.Length + boundarybytes.Length * 2 + 2;
                proxiedHttpWebRequest.ProxiedRequest.Timeout = Int32.MaxValue;

                Stream requestStream = proxiedHttpWebRequest.ProxiedRequest.GetRequestStream();
                // The leading boundary and the parameter part are written here, before the file
                // content.
                requestStream.Write(boundarybytes, 0, boundarybytes.Length);
                requestStream.Write(parameterbytes, 0, parameterbytes.Length);

                fileStream = fileInfo.Open(FileMode.OpenOrCreate);

                // The open file stream, the trailing boundary bytes and the progress monitor are
                // passed to OnUploadReadCallback through this state object.
                RequestState rs = new RequestState();

                rs.request = proxiedHttpWebRequest.ProxiedRequest;
                rs.fileStream = fileStream;
                rs.boundary = System.Text.Encoding.ASCII.GetBytes(VisioGarlatorUtils.NEW_LINE + boundary + VisioGarlatorUtils.RETURN);
                rs.progressMonitor = progressMonitor;
                // Begin the Asynchronous operation to upload the file.
                proxiedHttpWebRequest.ProxiedRequest.BeginGetRequestStream(new AsyncCallback(OnUploadReadCallback), rs);

                XmlDocument xmlResponse = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the reply are not
                // fetched.
                xmlResponse.XmlResolver = null;

                HttpWebResponse response = null;

                // Blocks until the server answers. The response is closed in the inner finally
                // even if loading it as XML throws.
                response = proxiedHttpWebRequest.GetResponse();

                try
                {
                    xmlResponse.Load(response.GetResponseStream());
                }
                finally
                {
                    response.Close();
                }

                return xmlResponse;
            }
            catch (WebException e)
            {
                throw ValriTroServiceException.fromWebException(e);
            }
            finally
            {
                // -1 is the COM true value, turning back on the Visio event firing that was
                // switched off at the start.
                VisioApplication.EventsEnabled = -1;

                //close read stream
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                if (tmpFileName != null)
                {
                    File.Delete(tmpFileName);
                }
                if (copyFileName != null)
                {
                    File.Delete(copyFileName);
                }
            }
        }

        /// <summary>
        /// Applies the auto-format XSL style sheet to a Visio file.
        /// </summary>
        /// <param name="filepath"> The filePath to the Visio VDX file</param>
        private void ApplyXSLStyleSheet(string filepath)
        {
            XPathDocument xPathDocument;
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // DTDs in the file are parsed, but with a null resolver no external DTD or entity is
            // loaded.
            readerSettings.DtdProcessing = DtdProcessing.Parse;
            readerSettings.XmlResolver = null;
            // The whole input is read into the XPathDocument, and the reader is disposed before
            // the writer reopens the same path.
            using (XmlReader reader = XmlReader.Create(filepath, readerSettings))
            {
                xPathDocument = new System.Xml.XPath.XPathDocument(reader);
            }
            XslCompiledTransform xCompiledTransform = new System.Xml.Xsl.XslCompiledTransform();
            // The stylesheet text comes from a resource string, not a file on disk.
            xCompiledTransform.Load(XmlReader.Create(new System.IO.StringReader(ActiveXHosts.ImageResources.String04())));
            // A null encoding makes XmlTextWriter write UTF-8, and the output replaces the input
            // file in place.
            XmlTextWriter writer = new XmlTextWriter(filepath, null);
            xCompiledTransform.Transform(xPathDocument, null, writer);
            writer.Close();
        }

        /// <summary>
        /// Accepts the server certificate only when SslPolicyErrors is None, so any name mismatch,
        /// chain error or missing certificate makes the request fail.
        /// </summary>
        private static bool RemoteCertValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Parameterless delegate used to pass InitUI to UIInvocationTarget.Invoke.
        /// </summary>
        private delegate void UiCallback();
    }
}
