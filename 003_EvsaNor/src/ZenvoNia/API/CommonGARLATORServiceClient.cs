/*
 * Wraps a remote web service for a desktop client. Every request URL passes through SignUrl, which
 * adds API key and UTC timestamp parameters plus an HMAC-SHA256 signature keyed by the product's
 * private key. CreateHttpWebRequest then adds proxy, user agent and cookies read from the embedded
 * Chromium store. Login state lives in userInfo, and ServerIsAvailable gates live fetches, so a
 * successful online login must come before live definition lookups. Service and navigation XML are
 * cached in a per-instance temp copy and a persistent fallback copy. Login responses are persisted
 * with a hash so GetUserInfo can restore them offline.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using App.Text;
using ZenvoNia.Forms;
using ZenvoNia.Interfaces;
using ZenvoNia.Models;
using ZenvoNia.Utils;
using ZenvoNia.WebBrowser;
using Xilium.CefGlue;

namespace ZenvoNia.API
{
    using Configuration = ZenvoNia.Models.Configuration;

    /// <summary>
    /// Subclasses can override GetUserInfo(bool), SerializeLicense, GetAdditionalUserInfo and
    /// Logout. GetAdditionalUserInfo runs after each online login that yields a parsed user.
    /// </summary>
    public abstract class CommonGARLATORServiceClient
    {
        /// <summary>
        /// Supplies SKU, API key, private key and user agent. SignUrl, CreateHttpWebRequest and the
        /// login paths dereference it without checks, so it must be assigned through Product before
        /// any request is built.
        /// </summary>
        private Product product;
        private string serviceUrl;
        /// <summary>
        /// Static, so it is shared by every instance. GetCookieContainerForUrl keeps adding cookies
        /// to it and returns this same object.
        /// </summary>
        private static CookieContainer cookieContainer = new CookieContainer();
        /// <summary>
        /// Null means nobody is logged in. A non-null value with Online false came from the
        /// persisted license rather than a live login.
        /// </summary>
        protected UserInfo userInfo;
        /// <summary>
        /// Hidden form used only as a marshalling target, so Login and StartTrial can run their
        /// dialogs on the thread that constructed this client.
        /// </summary>
        public Form UIInvocationTarget;
        /// <summary>
        /// Holds the last WebException raised by GetUserInfo(true). A later successful refresh does
        /// not reset it.
        /// </summary>
        private WebException loginException;
        /// <summary>
        /// Lazily filled by GetServiceDefinitions; once non-null, the temp-cache lookup is skipped
        /// on later calls.
        /// </summary>
        private XmlDocument serviceDefinitions;
        /// <summary>
        /// Static and created once, then reused by every constructor call.
        /// </summary>
        private static RemoteCertificateValidationCallback certificateValidationCallback;

        public event LoginCacheClearedHandler OnLoginCacheCleared;

        /// <summary>
        /// The instance's creation time as a binary UTC value, appended to temp cache keys. A new
        /// instance gets a different value and therefore never finds temp entries written by an
        /// earlier instance; it falls back to the server or the persistent cache.
        /// </summary>
        private long cacheTimestamp = DateTime.Now.ToUniversalTime().ToBinary();

        /// <summary>
        /// Constructing any instance installs the certificate check process-wide through
        /// ServicePointManager. This affects every HttpWebRequest in the process, not just this
        /// client's.
        /// </summary>
        public CommonGARLATORServiceClient(string url)
        {

            if (certificateValidationCallback == null)
            {
                certificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
            }
            ServicePointManager.ServerCertificateValidationCallback = certificateValidationCallback;
            this.serviceUrl = url;
            // Reading Handle forces the form's window to be created now, on the constructing
            // thread. Control.Invoke needs an existing handle, and it then runs delegates on this
            // thread.
            UIInvocationTarget = new Form();
            IntPtr handle = this.UIInvocationTarget.Handle;
        }

        /// <summary>
        /// Sends the feedback text, product SKU and a fixed parameter in the signed query string,
        /// and the optional screenshot and current file as multipart parts. A null stream is
        /// skipped. With both streams null, only the closing boundary is sent. The response bytes
        /// are discarded, and upload errors propagate to the caller.
        /// </summary>
        public void SendFeedback(string feedbackText, Stream CurrenFileStream, Stream ScreenshotStream, string fileName)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add(StringDecoder.DecodedString1083(), StringDecoder.DecodedString1084());
            parameters.Add(StringDecoder.DecodedString1085(), product.GetProductSKU());
            parameters.Add(StringDecoder.DecodedString92(), feedbackText);
            string str = SignUrl(StringDecoder.DecodedString1086(), parameters, false);
            List<UploadFile> files = new List<UploadFile>();
            if (ScreenshotStream != null)
            {
                files.Add(new UploadFile
                {
                    Name = StringDecoder.DecodedString1087(),
                    Filename = StringDecoder.DecodedString1088(),
                    Stream = ScreenshotStream
                });
            }
            if (CurrenFileStream != null)
            {
                files.Add(new UploadFile
                {
                    Name = StringDecoder.DecodedString1089(),
                    Filename = fileName,
                    Stream = CurrenFileStream
                });
            }
            UploadFiles(str, files, null);
        }
        /// <summary>
        /// Any failure, network or XML, is swallowed and an empty XmlDocument with no
        /// DocumentElement is returned. Callers must check DocumentElement rather than null.
        /// </summary>
        public XmlDocument GetRepositories()
        {
            XmlDocument document = new XmlDocument();
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add(StringDecoder.DecodedString1083(), StringDecoder.DecodedString1084());
                ProxiedHttpWebRequest request = CreateHttpWebRequest(SignUrl(StringDecoder.DecodedString1090(), parameters, false));
                HttpWebResponse response = request.GetResponse();
                document.Load(response.GetResponseStream());
                response.Close();
            }
            catch (Exception)
            {
            }
            return document;
        }
        /// <summary>
        /// Passes a null path, which leaves the path parameter out of the request entirely.
        /// </summary>
        public XmlDocument GetRepositoryContent(string repositoryId)
        {
            return this.GetRepositoryContent(repositoryId, null);
        }

        public XmlDocument GetRepositoryContent(string repositoryId, string path)
        {
            XmlDocument document = new XmlDocument();
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add(StringDecoder.DecodedString1083(), StringDecoder.DecodedString1084());
                parameters.Add(StringDecoder.DecodedString1091(), repositoryId);
                // Only null omits the parameter; an empty string is still sent and signed.
                if (path != null)
                {
                    parameters.Add(StringDecoder.DecodedString1092(), path);
                }
                ProxiedHttpWebRequest request = CreateHttpWebRequest(SignUrl(StringDecoder.DecodedString1093(), parameters, false));
                HttpWebResponse response = request.GetResponse();
                document.Load(response.GetResponseStream());
                response.Close();
            }
            catch (Exception)
            {
            }
            return document;
        }
        /// <summary>
        /// Lookup order: the temp cache (only while the field is still null), then the server when
        /// logged in online, otherwise the persistent cache. Any exception during the online path
        /// also falls back to the persistent cache. If every source fails, the result is whatever
        /// the field holds, possibly an empty document.
        /// </summary>
        public XmlDocument GetServiceDefinitions()
        {
            if (serviceDefinitions == null)
            {
                serviceDefinitions = new XmlDocument();
                try
                {
                    // The key is the constant name plus cacheTimestamp, so it only matches a copy
                    // saved earlier by this same instance.
                    Stream stream = FileCacheUtil.LoadFromTemp(StringDecoder.DecodedString1094() + cacheTimestamp);
                    serviceDefinitions.Load(stream);
                    stream.Close();
                    // A temp hit returns at once, so no network request is made.
                    return serviceDefinitions;
                }
                catch (Exception)
                {

                }
            }
            try
            {
                // Before a live login (or after a restore from the persisted license), this is
                // false and only the persistent cache is used.
                if (ServerIsAvailable)
                {
                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                    parameters.Add(StringDecoder.DecodedString1083(), StringDecoder.DecodedString1084());
                    ProxiedHttpWebRequest request = CreateHttpWebRequest(SignUrl(StringDecoder.DecodedString1095(), parameters, false));
                    HttpWebResponse response = request.GetResponse();
                    serviceDefinitions.Load(response.GetResponseStream());
                    response.Close();

                    // The fetched XML is serialized once into memory and saved twice. The stream
                    // is rewound before each save so each save reads it from the start.
                    MemoryStream stream = new MemoryStream();
                    serviceDefinitions.Save(stream);
                    stream.Position = 0;
                    // The persistent copy under the plain name is the offline fallback; the
                    // timestamped temp copy serves later calls from this instance.
                    FileCacheUtil.SaveToCache(StringDecoder.DecodedString1094(), stream);
                    stream.Position = 0;
                    FileCacheUtil.SaveToTemp(StringDecoder.DecodedString1094() + cacheTimestamp, stream);
                }
                else
                {
                    try
                    {
                        Stream stream = FileCacheUtil.LoadFromCache(StringDecoder.DecodedString1094());
                        serviceDefinitions.Load(stream);
                        stream.Close();
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch (Exception)
            {
                try
                {
                    Stream stream = FileCacheUtil.LoadFromCache(StringDecoder.DecodedString1094());
                    serviceDefinitions.Load(stream);
                    stream.Close();
                }
                catch (Exception)
                {

                }
            }
            return serviceDefinitions;
        }
         /// <summary>
         /// Unlike GetServiceDefinitions, this builds a fresh document and checks the temp cache on
         /// every call. When online, it refreshes both caches through UpdateNavigationCache, so a
         /// later call from this instance finds the temp copy. Offline or on failure, it reads the
         /// persistent copy. Errors are swallowed.
         /// </summary>
         public XmlDocument GetNavigationDefinitions()
        {
            XmlDocument document = new XmlDocument();
            try
            {
                Stream stream = FileCacheUtil.LoadFromTemp(StringDecoder.DecodedString1096() + cacheTimestamp);
                document.Load(stream);
                stream.Close();
                return document;
            }
            catch (Exception)
            {
            }
            try
            {
                // UpdateNavigationCache may throw; the outer catch turns that into a
                // persistent-cache read.
                if (this.ServerIsAvailable)
                {
                    this.UpdateNavigationCache();
                }
                else
                {
                    try
                    {
                        Stream stream = FileCacheUtil.LoadFromCache(StringDecoder.DecodedString1096());
                        document.Load(stream);
                        stream.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
                try
                {
                    Stream stream = FileCacheUtil.LoadFromCache(StringDecoder.DecodedString1096());
                    document.Load(stream);
                    stream.Close();
                }
                catch (Exception)
                {
                }
            }
            return document;
        }
        /// <summary>
        /// Fetches navigation XML and keeps only the inner XML of one selected node as the new
        /// document. No exceptions are caught here. A missing node throws NullReferenceException,
        /// and the inner XML must have a single root element or LoadXml throws.
        /// </summary>
        public void UpdateNavigationCache()
        {
            XmlDocument document = new XmlDocument();
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add(StringDecoder.DecodedString1083(), StringDecoder.DecodedString1084());
            ProxiedHttpWebRequest request = this.CreateHttpWebRequest(this.SignUrl(StringDecoder.DecodedString1097(), parameters, false));
            HttpWebResponse response = request.GetResponse();
            document.Load(response.GetResponseStream());
            response.Close();
            XmlNode node = document.SelectSingleNode(StringDecoder.DecodedString1098());
            // Replacing the document with the node's inner markup drops the response envelope, so
            // the cached files hold only the wrapped content.
            document.LoadXml(node.InnerXml);
            MemoryStream stream = new MemoryStream();
            document.Save(stream);
            // Rewound before each of the two saves so both receive the full serialized document.
            stream.Position = 0L;
            FileCacheUtil.SaveToCache(StringDecoder.DecodedString1096(), stream);
            stream.Position = 0L;
            FileCacheUtil.SaveToTemp(StringDecoder.DecodedString1096() + this.cacheTimestamp, stream);
        }
        /// <summary>
        /// Resolves the service id from the loaded definitions, asks the server for the post URL,
        /// then streams a hand-built multipart body. Only WebException is converted to
        /// ValriTroServiceException; other exceptions propagate unchanged.
        /// </summary>
        public XmlDocument PostFileToService(ProgressMonitor progressMonitor, string serviceSku, Stream content, string fileName, bool enableGZIPCompression)
        {
            Stream requestStream = null;
            try
            {
                string id = this.getServiceId(serviceSku);
                Configuration.Instance.Trace(StringDecoder.DecodedString1099() + id);
                string servicePostURL = this.GetServicePostURL(id);
                Configuration.Instance.Trace(StringDecoder.DecodedString1100() + servicePostURL);
                ProxiedHttpWebRequest request = this.CreateHttpWebRequest(servicePostURL);
                request.ProxiedRequest.Method = StringDecoder.DecodedString1101();
                request.ProxiedRequest.Accept = StringDecoder.DecodedString1046();
                request.ProxiedRequest.ServicePoint.Expect100Continue = false;
                request.ProxiedRequest.KeepAlive = false;
                // The boundary is made unique per call from the current tick count.
                string boundary = StringDecoder.DecodedString1102() + DateTime.Now.Ticks.ToString(StringDecoder.DecodedString234());
                request.ProxiedRequest.ContentType = StringDecoder.DecodedString1103() + boundary;
                byte[] buffer = Encoding.ASCII.GetBytes(StringDecoder.DecodedString1104() + boundary + StringDecoder.DecodedString112());
                byte[] buffer2 = Encoding.UTF8.GetBytes(string.Format(StringDecoder.DecodedString1105(), StringDecoder.DecodedString1106(), fileName));
                // The extra header is added only when compression is requested, so it always
                // accompanies a compressed body.
                if (enableGZIPCompression)
                {
                    request.ProxiedRequest.Headers.Add(StringDecoder.DecodedString1107(), StringDecoder.DecodedString1108());
                }
                RequestState state = new RequestState();
                // The null check guards only compression; content.Length below dereferences
                // content, so a null stream fails there.
                if (content != null)
                {
                    if (enableGZIPCompression)
                    {
                        // After this, content is a rewound MemoryStream, so Length below is the
                        // compressed size rather than the original file size.
                        content = this.CompressWithGZIP(content);
                    }
                }
                state.boundary = Encoding.ASCII.GetBytes(StringDecoder.DecodedString1104() + boundary + StringDecoder.DecodedString1109());
                // ContentLength must equal every byte written: preamble, part header, file body
                // and closing boundary. For example, 40 + 120 + 5000 + 44 gives 5204; a mismatch
                // makes the request fail.
                request.ProxiedRequest.ContentLength = content.Length + buffer2.Length + buffer.Length + state.boundary.Length;
                // Int32.MaxValue milliseconds is roughly 24.8 days, so large uploads are not cut
                // off by the default timeout.
                request.ProxiedRequest.Timeout = 0x7fffffff;
                requestStream = request.ProxiedRequest.GetRequestStream();
                // The preamble and part header are written synchronously here; the file bytes and
                // closing boundary are left for OnUploadReadCallback.
                requestStream.Write(buffer, 0, buffer.Length);
                requestStream.Write(buffer2, 0, buffer2.Length);
                state.request = request.ProxiedRequest;
                state.fileStream = content;
                state.progressMonitor = progressMonitor;
                // The state object carries the request, file stream, closing boundary and progress
                // monitor that OnUploadReadCallback needs to finish the body.
                request.ProxiedRequest.BeginGetRequestStream(new AsyncCallback(this.OnUploadReadCallback), state);

                Configuration.Instance.Trace(StringDecoder.DecodedString1110());
                XmlDocument document = new XmlDocument();
                // Blocks until the server answers. The response is closed in finally even when the
                // XML fails to load.
                HttpWebResponse response = request.GetResponse();
                if (response != null)
                {
                    Configuration.Instance.Trace(StringDecoder.DecodedString1111());
                    try
                    {
                        document.Load(response.GetResponseStream());
                    }
                    finally
                    {
                        response.Close();
                    }
                }
                return document;
            }
            catch (WebException exception)
            {
                throw ValriTroServiceException.fromWebException(exception);
            }
        }
        /// <summary>
        /// Writes one part per file: the boundary line, a disposition line built from Name and
        /// Filename, a content-type line, the stream's bytes and a newline. A closing line follows
        /// the last part. No catch, so failures reach the caller. The whole response is returned as
        /// a byte array.
        /// </summary>
        public byte[] UploadFiles(string address, IEnumerable<UploadFile> files, NameValueCollection values)
        {
            ProxiedHttpWebRequest request = this.CreateHttpWebRequest(address);
            request.ProxiedRequest.Method = StringDecoder.DecodedString1101();
            string str = StringDecoder.DecodedString1112() + DateTime.Now.Ticks.ToString(StringDecoder.DecodedString234());
            request.ProxiedRequest.ContentType = StringDecoder.DecodedString1103() + str;

            // Each part opens with this delimiter line; the closing line below appends the same
            // marker after it.
            string header = StringDecoder.DecodedString1113() + str;

            using (Stream requestStream = request.ProxiedRequest.GetRequestStream())
            {
                foreach (UploadFile file in files)
                {
                    byte[] bytes = Encoding.ASCII.GetBytes(header + Environment.NewLine);
                    requestStream.Write(bytes, 0, bytes.Length);
                    bytes = Encoding.UTF8.GetBytes(string.Format(StringDecoder.DecodedString1114(), file.Name, file.Filename, Environment.NewLine));
                    requestStream.Write(bytes, 0, bytes.Length);
                    bytes = Encoding.ASCII.GetBytes(string.Format(StringDecoder.DecodedString1115(), file.ContentType, Environment.NewLine));
                    requestStream.Write(bytes, 0, bytes.Length);
                    // Each stream is rewound before copying, so a stream that was already read is
                    // still sent in full. A non-seekable stream throws NotSupportedException here.
                    file.Stream.Position = 0L;
                    IOUtils.CopyStream(file.Stream, requestStream);
                    bytes = Encoding.ASCII.GetBytes(Environment.NewLine);
                    requestStream.Write(bytes, 0, bytes.Length);
                }
                byte[] buffer = Encoding.ASCII.GetBytes(header + StringDecoder.DecodedString1113());
                requestStream.Write(buffer, 0, buffer.Length);
            }
            // The response body is buffered entirely in memory before being returned.
            using (HttpWebResponse response = request.GetResponse())
            {
                using (Stream stream = response.GetResponseStream())
                {
                    using (MemoryStream stream2 = new MemoryStream())
                    {
                        IOUtils.CopyStream(stream, stream2);
                        response.Close();
                        return stream2.ToArray();
                    }
                }
            }
        }
        /// <summary>
        /// Runs as the callback of BeginGetRequestStream. It copies the file in 4096-byte chunks,
        /// flushing after each one; a 10000-byte file goes out as 4096, 4096 and 1808 bytes. Then
        /// it writes the closing boundary and closes both streams. The abort check runs before each
        /// write, and the thrown exception leaves both streams open.
        /// </summary>
        public void OnUploadReadCallback(IAsyncResult asynchronousResult)
        {
            RequestState state = (RequestState)asynchronousResult.AsyncState;
            HttpWebRequest request = state.request;
            Stream stream = request.EndGetRequestStream(asynchronousResult);
            Stream fileStream = state.fileStream;
            byte[] buffer = new byte[4096];
            int count = 0;
            while ((count = fileStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                // progressMonitor is dereferenced on every chunk, so it must be non-null whenever
                // the file is non-empty.
                if (state.progressMonitor.HasAborted())
                {
                    throw new Exception(StringDecoder.DecodedString1116());
                }
                stream.Write(buffer, 0, count);
                stream.Flush();
            }
            stream.Write(state.boundary, 0, state.boundary.Length);
            stream.Close();
            fileStream.Close();
        }
        /// <summary>
        /// CEF visits cookies asynchronously, so this loop pumps Windows messages until the visitor
        /// reports ready. It gives up once num exceeds 0x3e8 (1000), after at most 1001 DoEvents
        /// calls, and then returns whatever was collected, which may be partial. The limit counts
        /// iterations, not time. DoEvents can re-enter other UI handlers while waiting.
        /// </summary>
        public static string RetrieveCefCookiesForUrl(string url)
        {
            CustomCefCookieVisitor visitor = new CustomCefCookieVisitor();
            CefCookieManager.Global.VisitUrlCookies(url, true, visitor);
            int num = 0;
            while (!visitor.CookiesAreReady)
            {
                num++;
                Application.DoEvents();
                if (num > 0x3e8)
                {
                    break;
                }
            }
            return visitor.GetCookiesAsString(null);
        }
        /// <summary>
        /// Calls the same endpoint as GetServiceDefinitions with an id parameter, then reads one
        /// attribute of a selected node. Returns null when that node is absent; a missing attribute
        /// throws NullReferenceException. Only WebException is wrapped; XML errors propagate.
        /// </summary>
        public string GetServicePostURL(string Id)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add(StringDecoder.DecodedString209(), Id);
            parameters.Add(StringDecoder.DecodedString1083(), StringDecoder.DecodedString1084());
            XmlDocument document = new XmlDocument();
            ProxiedHttpWebRequest request = this.CreateHttpWebRequest(this.SignUrl(StringDecoder.DecodedString1095(), parameters, false));
            try
            {
                HttpWebResponse response = request.GetResponse();
                document.Load(response.GetResponseStream());
                response.Close();
                XmlNode node = document.SelectSingleNode(StringDecoder.DecodedString1117());
                if (node != null)
                {
                    return node.Attributes[StringDecoder.DecodedString1118()].Value;
                }
            }
            catch (WebException exception)
            {
                throw ValriTroServiceException.fromWebException(exception);
            }
            return null;
        }
        /// <summary>
        /// Rewrites the CEF cookie string by replacing one separator with another, then merges it
        /// into the shared static container. Malformed cookies raise CookieException, which is
        /// ignored, and the container comes back unchanged. An empty cookie string skips
        /// SetCookies.
        /// </summary>
        public static CookieContainer GetCookieContainerForUrl(Uri url)
        {
            string cookies = RetrieveCefCookiesForUrl(url.AbsoluteUri).Replace(StringDecoder.DecodedString803(), StringDecoder.DecodedString676());
            if (cookies.Length > 0)
            {
                try
                {
                    cookieContainer.SetCookies(url, cookies);
                }
                catch (CookieException)
                {
                }
            }
            return cookieContainer;
        }
        /// <summary>
        /// Never contacts the server: it returns the in-memory user or one restored from the
        /// persisted license.
        /// </summary>
        public UserInfo GetUserInfo()
        {
            return this.GetUserInfo(false);
        }
        /// <summary>
        /// There are three paths. refresh=false with a user in memory returns it. refresh=false
        /// without one tries the persisted license and returns null if that fails, with no network
        /// call. refresh=true always queries the server, even when a user is already loaded.
        /// </summary>
        public virtual UserInfo GetUserInfo(bool refresh)
        {
            if ((userInfo != null) && !refresh)
            {
                return userInfo;
            }
            if ((userInfo == null) && !refresh)
            {
                try
                {
                    string storedValue = Configuration.Instance.GetPersistentUserValue(StringDecoder.DecodedString1119(), StringDecoder.DecodedString110());
                    if ((storedValue != null) && (storedValue.Length > 0))
                    {
                        // The stored value is the Base64 payload, then a separator, then the hash.
                        // Base64 contains no '-', so splitting at the last '-' separates them.
                        // With no '-' at all, Substring(0, -1) throws and the catch treats the
                        // value as absent.
                        int separatorIndex = storedValue.LastIndexOf('-');
                        string storedHash = storedValue.Substring(separatorIndex + 1);
                        string storedPayload = storedValue.Substring(0, separatorIndex);
                        // The hash is recomputed over payload plus private key. Hex from
                        // BitConverter is upper-case, so the comparison ignores case. A mismatch
                        // is treated as if nothing were stored.
                        string expectedHash = HashString(storedPayload + product.GetPrivateKey(), Encoding.ASCII);
                        if (storedHash.Equals(expectedHash, StringComparison.OrdinalIgnoreCase))
                        {
                            storedPayload = Encoding.UTF8.GetString(Convert.FromBase64String(storedPayload));
                            XmlDocument document = new XmlDocument();
                            document.LoadXml(storedPayload);
                            userInfo = this.ParseUserInfo(document);
                            userInfo = this.AddSubscriptions(userInfo, document);
                            // A restored login stays offline, so ServerIsAvailable remains false
                            // until an online refresh succeeds.
                            userInfo.Online = false;
                            return userInfo;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            // Reached when the stored value is missing, malformed or fails the hash check;
            // userInfo is still null here.
            if (!refresh)
            {
                return userInfo;
            }
            try
            {
                // The first call fetches the user and relies on session cookies attached by
                // CreateHttpWebRequest. The second call fetches subscriptions for the product SKU,
                // joined with any additional SKUs.
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add(StringDecoder.DecodedString1083(), StringDecoder.DecodedString1084());
                ProxiedHttpWebRequest request = CreateHttpWebRequest(SignUrl(StringDecoder.DecodedString1120(), parameters, false));
                Configuration.Instance.Trace(StringDecoder.DecodedString1121() + serviceUrl);
                HttpWebResponse response = request.GetResponse();
                XmlDocument document2 = new XmlDocument();
                document2.Load(new StreamReader(response.GetResponseStream(), Encoding.UTF8));
                response.Close();
                // If the response has no user element, userInfo becomes null, dropping any user
                // that was cached before the refresh.
                userInfo = this.ParseUserInfo(document2);
                if (userInfo != null)
                {
                    userInfo.Online = true;
                    Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
                    dictionary2.Add(StringDecoder.DecodedString1083(), StringDecoder.DecodedString1084());
                    string productSKU = product.GetProductSKU();
                    if (product.GetAdditionalSubscriptionsSKU() != null)
                    {
                        productSKU = productSKU + StringDecoder.DecodedString676() + product.GetAdditionalSubscriptionsSKU();
                    }
                    dictionary2.Add(StringDecoder.DecodedString1085(), productSKU);
                    request = CreateHttpWebRequest(SignUrl(StringDecoder.DecodedString1122(), dictionary2, false));
                    response = request.GetResponse();
                    XmlDocument document3 = new XmlDocument();
                    document3.Load(new StreamReader(response.GetResponseStream(), Encoding.UTF8));
                    response.Close();
                    userInfo = this.AddSubscriptions(userInfo, document3);
                    // Both raw responses are persisted so a later offline GetUserInfo can rebuild
                    // the same user and subscriptions.
                    SerializeLicense(document2, document3);
                    GetAdditionalUserInfo(userInfo);
                    Configuration.Instance.Trace(StringDecoder.DecodedString1123());
                }
            }
            catch (WebException exception)
            {
                loginException = exception;
            }
            return userInfo;
        }
        /// <summary>
        /// Copies the user elements from the login response and the subscription elements from the
        /// product response under one new root element. The XML is then Base64-encoded as UTF-8,
        /// followed by a separator and a SHA-256 hash over the Base64 text plus the private key,
        /// and stored as a persistent user value. GetUserInfo reverses exactly this format.
        /// </summary>
        protected virtual void SerializeLicense(XmlDocument loginResponseXML, XmlDocument productActionXML)
        {
            XmlDocument document = new XmlDocument();
            XmlElement element = document.CreateElement(StringDecoder.DecodedString1119());
            document.AppendChild(element);
            XmlNodeList list = loginResponseXML.GetElementsByTagName(StringDecoder.DecodedString1124());
            foreach (XmlNode node in list)
            {
                // ImportNode with deep=true is needed because nodes cannot be appended across
                // XmlDocument instances.
                element.AppendChild(document.ImportNode(node, true));
            }
            XmlNodeList list2 = productActionXML.GetElementsByTagName(StringDecoder.DecodedString1125());
            foreach (XmlNode node2 in list2)
            {
                element.AppendChild(document.ImportNode(node2, true));
            }
            using (StringWriter writer = new StringWriter())
            {
                using (XmlWriter writer2 = XmlWriter.Create(writer))
                {
                    document.WriteTo(writer2);
                    // Flushed so the StringWriter holds the complete XML before it is read and
                    // encoded.
                    writer2.Flush();
                    string str = Convert.ToBase64String(Encoding.UTF8.GetBytes(writer.GetStringBuilder().ToString()));
                    str = str + StringDecoder.DecodedString387() + HashString(str + product.GetPrivateKey(), Encoding.ASCII);
                    Configuration.Instance.SetPersistentUserValue(StringDecoder.DecodedString1119(), str);
                }
            }
        }
        /// <summary>
        /// Empty extension point, called with the freshly parsed user after each online login.
        /// </summary>
        protected virtual void GetAdditionalUserInfo(UserInfo userInfo)
        {
        }
        /// <summary>
        /// Returns null when no user element exists. Only the first such element is read, and
        /// unrecognised attributes are ignored. A missing image attribute is replaced by a fixed
        /// default, so ImageUrl is never null on a returned user.
        /// </summary>
        private UserInfo ParseUserInfo(XmlDocument document)
        {
            UserInfo info = null;
            XmlNodeList list = document.GetElementsByTagName(StringDecoder.DecodedString1124());
            if (list.Count == 0)
            {
                return null;
            }
            XmlNode node = list[0];
            info = new UserInfo(this);
            foreach (XmlAttribute attribute in node.Attributes)
            {
                string name = attribute.Name;
                if (name == StringDecoder.DecodedString212())
                {
                    info.DisplayName = attribute.Value;
                }
                else if (name == StringDecoder.DecodedString1126())
                {
                    info.Email = attribute.Value;
                }
                else if (name == StringDecoder.DecodedString1127())
                {
                    info.AuthToken = attribute.Value;
                }
                else if (name == StringDecoder.DecodedString1128())
                {
                    info.ImageUrl = attribute.Value;
                }
            }
            if (info.ImageUrl == null)
            {
                info.ImageUrl = StringDecoder.DecodedString1129();
            }
            return info;
        }
        /// <summary>
        /// Adds a subscription only for elements that have both checked attributes and whose first
        /// attribute equals one fixed value. The expiration attribute is optional, and a missing
        /// one yields a null date. A date DateTime.Parse cannot read throws FormatException out of
        /// this method.
        /// </summary>
        private UserInfo AddSubscriptions(UserInfo info, XmlDocument document)
        {
            XmlNodeList list = document.GetElementsByTagName(StringDecoder.DecodedString1125());
            foreach (XmlNode node in list)
            {
                if ((node.Attributes[StringDecoder.DecodedString1130()] != null) && (node.Attributes[StringDecoder.DecodedString1085()] != null))
                {
                    if (StringDecoder.DecodedString1131().Equals(node.Attributes[StringDecoder.DecodedString1130()].Value))
                    {
                        DateTime? expirationDate;
                        expirationDate = null;
                        XmlAttribute attribute = node.Attributes[StringDecoder.DecodedString1132()];
                        if (attribute != null)
                        {
                            // The invariant culture makes parsing independent of the user's
                            // regional settings.
                            expirationDate = new DateTime?(DateTime.Parse(attribute.Value, CultureInfo.InvariantCulture));
                        }
                        info.AddSubscription(node.Attributes[StringDecoder.DecodedString1085()].Value, expirationDate);
                    }
                }
            }
            return info;
        }
        /// <summary>
        /// Only raises the event and does nothing if no handler is attached. It does not clear
        /// userInfo or the persisted license itself.
        /// </summary>
        public void ClearLoginCache()
        {
            if (this.OnLoginCacheCleared != null)
            {
                this.OnLoginCacheCleared();
            }
        }

        /// <summary>
        /// Hex-encodes the SHA-256 digest of the text in the given encoding, upper-case as
        /// BitConverter produces it, with its separator replaced.
        /// </summary>
        private string HashString(string text, Encoding encoding)
        {
            SHA256Managed provider = new SHA256Managed();
            byte[] buffer = encoding.GetBytes(text);
            buffer = provider.ComputeHash(buffer);
            return BitConverter.ToString(buffer).Replace(StringDecoder.DecodedString387(), StringDecoder.DecodedString110());
        }

        public delegate void LoginCacheClearedHandler();
        /// <summary>
        /// Accepts a server certificate only when the platform reports no SSL policy errors.
        /// </summary>
        private static bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        /// <summary>
        /// Signed with only the API key and timestamp, since the parameter dictionary is null.
        /// </summary>
        public string GetLoginFormURL()
        {
            return this.SignUrl(StringDecoder.DecodedString1133(), null, false);
        }
        /// <summary>
        /// The SKU is appended after the signature, so it is not part of the signed string. The
        /// separator depends on whether the signed URL already contains the query marker.
        /// </summary>
        public string GetTrialFormURL()
        {
            string url = this.SignUrl(StringDecoder.DecodedString1134(), null, false);
            if (url.Contains(StringDecoder.DecodedString1060()))
            {
                return url + StringDecoder.DecodedString1135() + this.product.GetProductSKU();
            }
            return url + StringDecoder.DecodedString1136() + this.product.GetProductSKU();
        }
        /// <summary>
        /// Shared shape for ShowLoginWindow and ShowTrialWindow so both can be passed to
        /// Control.Invoke.
        /// </summary>
        private delegate void LoginRequestHandler(LoginCallback callback, string headerMessage);
        /// <summary>
        /// Control.Invoke is synchronous and the window is shown modally, so this call returns only
        /// after the login dialog closes.
        /// </summary>
        public void Login(IWin32Window owner, LoginCallback callback, string headerMessage)
        {
            UIInvocationTarget.Invoke(new LoginRequestHandler(ShowLoginWindow), new object[] { callback,headerMessage });
        }
        /// <summary>
        /// Posts a trial request for this product's SKU. If the reply already lists a matching
        /// subscription, it returns silently without invoking the callback. Otherwise, including on
        /// any exception, it shows the trial window modally on the UI thread.
        /// </summary>
        public void StartTrial(IWin32Window owner, LoginCallback callback)
        {
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add(StringDecoder.DecodedString1083(), StringDecoder.DecodedString1084());
                parameters.Add(StringDecoder.DecodedString1085(), this.product.GetProductSKU());
                ProxiedHttpWebRequest request = this.CreateHttpWebRequest(this.SignUrl(StringDecoder.DecodedString1137(), parameters, false));
                request.ProxiedRequest.Method = StringDecoder.DecodedString1101();
                HttpWebResponse response = request.GetResponse();
                XmlDocument document = new XmlDocument();
                document.Load(new StreamReader(response.GetResponseStream(), Encoding.UTF8));
                response.Close();
                XmlNodeList list = document.GetElementsByTagName(StringDecoder.DecodedString1125());
                foreach (XmlNode node in list)
                {
                    if (((node.Attributes[StringDecoder.DecodedString1130()] != null) && (node.Attributes[StringDecoder.DecodedString1085()] != null)) && (StringDecoder.DecodedString1131().Equals(node.Attributes[StringDecoder.DecodedString1130()].Value) && this.product.GetProductSKU().Equals(node.Attributes[StringDecoder.DecodedString1085()].Value)))
                    {
                        return;
                    }
                }
            }
            catch (Exception)
            {
            }
            this.UIInvocationTarget.Invoke(new LoginRequestHandler(ShowTrialWindow), new object[] { callback, null });
        }

        /// <summary>
        /// Builds a fresh signed login URL each time, so the timestamp is current when the window
        /// opens.
        /// </summary>
        private void ShowLoginWindow(LoginCallback callback, string headerMessage)
        {
            string loginFormURL = this.GetLoginFormURL();
            Configuration.Instance.Trace(StringDecoder.DecodedString1138() + loginFormURL);            
            LoginWindow window = new LoginWindow(Configuration.Instance, loginFormURL, callback, this);
            // Adds 40 pixels of height when a header message is supplied.
            if(headerMessage != null)
                window.Height += 40;
            window.ShowDialog(new WindowWrapper(this));
        }

        private void ShowTrialWindow(LoginCallback callback, string headerMessage)
        {
            string trialFormURL = this.GetTrialFormURL();
            Configuration.Instance.Trace(StringDecoder.DecodedString1139() + trialFormURL);
            new LoginWindow(Configuration.Instance, trialFormURL, callback, this).ShowDialog(new WindowWrapper(this));
        }

        /// <summary>
        /// Posts the token to the login endpoint, copies each response cookie into CEF's global
        /// store under serviceUrl, then loads the user and subscriptions and persists them as
        /// GetUserInfo(true) does. Returns true whenever the first response loads, even if no user
        /// element was found. A WebException with one specific service error code clears the
        /// persisted license and userInfo. Any other WebException just returns false, and non-Web
        /// exceptions propagate.
        /// </summary>
        public bool Login(string authToken)
        {
            Dictionary<string, string> parameters;
            string url;
            ProxiedHttpWebRequest request;
            HttpWebResponse response;
            try
            {
                parameters = new Dictionary<string, string>();
                parameters.Add(StringDecoder.DecodedString1083(), StringDecoder.DecodedString1084());
                parameters.Add(StringDecoder.DecodedString1140(), authToken);
                url = SignUrl(StringDecoder.DecodedString1120(), parameters, false);
                // Only the part before '?' is traced, so the signed query, including the token, is
                // kept out of the trace.
                Configuration.Instance.Trace(StringDecoder.DecodedString1141() + url.Split('?')[0]);

                request = CreateHttpWebRequest(url);
                request.ProxiedRequest.Method = StringDecoder.DecodedString1101();
                response = request.GetResponse();
                // The wrapper's GetResponse may return null, which is reported as a failed login.
                if (response == null)
                {
                    return false;
                }
                Configuration.Instance.Trace(StringDecoder.DecodedString1142());

                // Copying cookies into CEF makes the embedded browser share this session.
                // CreateHttpWebRequest reads them back from CEF, so later requests carry them too.
                foreach (Cookie item in response.Cookies)
                {
                    CefCookie cookie = new CefCookie();
                    cookie.Name = item.Name;
                    cookie.Path = item.Path;
                    cookie.Secure = item.Secure;
                    cookie.Value = item.Value;
                    cookie.HttpOnly = item.HttpOnly;
                    cookie.Domain = item.Domain;

                    CefCookieManager.Global.SetCookie(serviceUrl, cookie);
                }

                XmlDocument document = new XmlDocument();
                document.Load(new StreamReader(response.GetResponseStream(), Encoding.UTF8));
                response.Close();

                this.userInfo = this.ParseUserInfo(document);
                if (userInfo != null)
                {
                    userInfo.Online = true;
                    Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
                    dictionary2.Add(StringDecoder.DecodedString1083(), StringDecoder.DecodedString1084());
                    string productSKU = product.GetProductSKU();
                    if (product.GetAdditionalSubscriptionsSKU() != null)
                    {
                        productSKU = productSKU + StringDecoder.DecodedString676() + product.GetAdditionalSubscriptionsSKU();
                    }
                    dictionary2.Add(StringDecoder.DecodedString1085(), productSKU);
                    request = CreateHttpWebRequest(SignUrl(StringDecoder.DecodedString1122(), dictionary2, false));
                    response = request.GetResponse();
                    XmlDocument document3 = new XmlDocument();
                    document3.Load(new StreamReader(response.GetResponseStream(), Encoding.UTF8));
                    response.Close();
                    userInfo = AddSubscriptions(userInfo, document3);
                    SerializeLicense(document, document3);
                    GetAdditionalUserInfo(userInfo);
                }

                return true;
            }
            catch (WebException exception)
            {
                ValriTroServiceException serviceException = ValriTroServiceException.fromWebException(exception);
                if (StringDecoder.DecodedString1143().Equals(serviceException.Code))
                {
                    Configuration.Instance.SetPersistentUserValue(StringDecoder.DecodedString1119(), null);
                    userInfo = null;
                    return false;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Fire-and-forget: the work is queued on the thread pool and the method returns at once,
        /// with no result or error reported.
        /// </summary>
        public void LogMessage(string[] parameters, string[] values, string payLoad)
        {
            object[] state = new object[] { parameters, values, payLoad };
            ThreadPool.QueueUserWorkItem(new WaitCallback(SendLogMessage), state);
        }

        public void LogMessage(string[] parameters, string[] values)
        {
            this.LogMessage(parameters, values, null);
        }

        /// <summary>
        /// Does nothing unless online. The URL is serviceUrl plus a fixed path and the name/value
        /// pairs. The first pair follows the path directly, and each later pair is preceded by the
        /// joiner string. Values are not escaped and the URL is not signed. All exceptions are
        /// swallowed, including the IndexOutOfRangeException raised when values is shorter than
        /// names.
        /// </summary>
        private void SendLogMessage(object state)
        {
            if (ServerIsAvailable)
            {
                string[] parameterNames = (string[])((object[])state)[0];
                string[] parameterValues = (string[])((object[])state)[1];
                string text = (string)((object[])state)[2];
                try
                {
                    string url = this.serviceUrl + StringDecoder.DecodedString1144();
                    bool flag = true;
                    for (int i = 0; i < parameterNames.Length; i++)
                    {
                        if (!flag)
                        {
                            url = url + StringDecoder.DecodedString1059();
                        }
                        url = url + parameterNames[i] + StringDecoder.DecodedString111() + parameterValues[i];
                        flag = false;
                    }
                    ProxiedHttpWebRequest request = this.CreateHttpWebRequest(url);
                    request.ProxiedRequest.Method = StringDecoder.DecodedString1101();
                    // A body is sent only when a payload was given, as UTF-8 with an explicit
                    // Content-Length.
                    if (text != null)
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(text);
                        request.ProxiedRequest.ContentType = StringDecoder.DecodedString1145();
                        request.ProxiedRequest.ContentLength = bytes.Length;
                        Stream requestStream = request.ProxiedRequest.GetRequestStream();
                        requestStream.Write(bytes, 0, bytes.Length);
                        requestStream.Close();
                    }
                    HttpWebResponse response = request.GetResponse();
                    response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Tries to end the session with a request to the login endpoint using a different HTTP
        /// method, ignoring any failure. Local state is cleared regardless: userInfo, the persisted
        /// license and the remembered connected URL. ServerIsAvailable becomes false.
        /// </summary>
        public virtual void Logout()
        {
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add(StringDecoder.DecodedString1083(), StringDecoder.DecodedString1084());
                string url = this.SignUrl(StringDecoder.DecodedString1120(), parameters, false);
                ProxiedHttpWebRequest request = this.CreateHttpWebRequest(url);
                request.ProxiedRequest.Method = StringDecoder.DecodedString1146();
                HttpWebResponse response = request.GetResponse();
                response.Close();

            }
            catch (Exception)
            {
            }
            userInfo = null;
            Configuration.Instance.SetPersistentUserValue(StringDecoder.DecodedString1119(), StringDecoder.DecodedString110());
            Configuration.Instance.ForgetConnectedURL();
        }

        /// <summary>
        /// Builds the XPath by concatenating the id into it and returns the first match's text, or
        /// null when nothing matches.
        /// </summary>
        public string GetLinkById(string id)
        {
            XmlDocument navigationDefinitions = GetNavigationDefinitions();
            if (navigationDefinitions != null)
            {
                XmlNode node = navigationDefinitions.SelectSingleNode(StringDecoder.DecodedString1147() + id + StringDecoder.DecodedString1148());
                if (node != null)
                {
                    return node.InnerText;
                }
            }
            return null;
        }

        /// <summary>
        /// Selects every link whose id matches the built XPath; an empty node list means no match.
        /// </summary>
        public XmlNodeList GetLinkElementByPrefixId(string prefixId)
        {
            XmlDocument navigationDefinitions = this.GetNavigationDefinitions();
            if (navigationDefinitions == null)
            {
                return null;
            }
            return navigationDefinitions.SelectNodes(StringDecoder.DecodedString1149() + prefixId + StringDecoder.DecodedString1150());
        }

        /// <summary>
        /// Opens the file for reading; the stream overload closes it after reading.
        /// </summary>
        protected Stream CompressWithGZIP(string fileName)
        {
            FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            return this.CompressWithGZIP(stream);
        }

        /// <summary>
        /// Reads the whole input into a buffer sized to its Length, so the stream must support
        /// Length. The input is then closed and the buffer gzip-compressed into a MemoryStream.
        /// leaveOpen=true keeps the MemoryStream usable after the GZipStream closes, and it is
        /// rewound so callers read from the start.
        /// </summary>
        private Stream CompressWithGZIP(Stream stream)
        {
            byte[] buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            MemoryStream m = new MemoryStream();
            IOUtils.CopyStream(stream, m);
            stream.Close();
            using (GZipStream stream3 = new GZipStream(m, CompressionMode.Compress, true))
            {
                stream3.Write(buffer, 0, buffer.Length);
                stream3.Flush();
                stream3.Close();
                m.Position = 0L;
                return m;
            }
        }

        /// <summary>
        /// byPass=true treats path as a complete URL; otherwise serviceUrl is prefixed. Both cases
        /// sign with the same fixed secret string.
        /// </summary>
        protected string SignUrl(string path, Dictionary<string, string> parameters, bool byPass)
        {
            if (byPass)
            {
                return this.SignUrl(path, parameters, StringDecoder.DecodedString1151());
            }
            return this.SignUrl(this.serviceUrl + path, parameters, StringDecoder.DecodedString1151());
        }

        /// <summary>
        /// Applies the proxy chosen for this URI and the product's user agent, and sets the Cookie
        /// header from CEF cookies for serviceUrl rather than for uri. Returns null only when
        /// WebRequest.Create throws WebException; other exceptions such as UriFormatException
        /// propagate. Each call pumps messages through RetrieveCefCookiesForUrl.
        /// </summary>
        public ProxiedHttpWebRequest CreateHttpWebRequest(string uri)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                request.Proxy = ProxyManager.Instance.GetWebProxy(uri);
                    request.UserAgent = product.BuildUserAgent();
                    string cefCookiesForUrl = RetrieveCefCookiesForUrl(this.serviceUrl);
                    request.Headers[HttpRequestHeader.Cookie] = cefCookiesForUrl;

                return new ProxiedHttpWebRequest(this, request);
            }
            catch (WebException)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the ServiceDefinitions field rather than calling GetServiceDefinitions, so
        /// definitions must already be loaded. Offline it returns false even if the cached
        /// definitions contain the SKU.
        /// </summary>
        public bool ServiceExists(string serviceSku)
        {
            if (this.ServerIsAvailable)
            {
                XmlDocument navigationDefinitions = this.ServiceDefinitions;
                if (navigationDefinitions != null)
                {
                    return
                        (navigationDefinitions.SelectSingleNode(StringDecoder.DecodedString1152() + serviceSku + StringDecoder.DecodedString1153()) != null
                        );
                }
            }
            return false;

        }

        /// <summary>
        /// Also offline-gated and reads only the already-loaded field. Returns a fixed default
        /// string when offline or when the SKU is absent.
        /// </summary>
        public string getServiceName(string serviceSku)
        { 
            if (this.ServerIsAvailable)
            {
                XmlDocument navigationDefinitions = this.ServiceDefinitions;
                if (navigationDefinitions != null)
                {
                    if (
                        navigationDefinitions.SelectSingleNode(StringDecoder.DecodedString1152() + serviceSku + StringDecoder.DecodedString1154()) != null
                        )
                        return
                            navigationDefinitions.SelectSingleNode(StringDecoder.DecodedString1152() + serviceSku + StringDecoder.DecodedString1154()).Value;
                }
            }
            return StringDecoder.DecodedString1155();
        }

        /// <summary>
        /// Has no ServerIsAvailable check, so it also resolves ids from definitions loaded from
        /// cache while offline. Returns the same fixed default when not found.
        /// </summary>
        public string getServiceId(string serviceSku)
        {
            XmlDocument navigationDefinitions = this.ServiceDefinitions;
            if (navigationDefinitions != null)
            {
                if (
                    navigationDefinitions.SelectSingleNode(StringDecoder.DecodedString1152() + serviceSku + StringDecoder.DecodedString1156()) != null
                    )
                    return
                        navigationDefinitions.SelectSingleNode(StringDecoder.DecodedString1152() + serviceSku + StringDecoder.DecodedString1156()).Value;
            }
            return StringDecoder.DecodedString1155();
        }

        /// <summary>
        /// The signed name is the text after the last '/'; for ".../api/login" that is "login". The
        /// caller's dictionary is mutated: the API key and timestamp are added with Add, so passing
        /// one dictionary twice throws ArgumentException on the duplicate key. The string to sign
        /// uses raw values, while the URL carries escaped values.
        /// </summary>
        private string SignUrl(string url, Dictionary<string, string> parameters, string secretKey)
        {
            string fileName = url.Substring(url.LastIndexOf('/') + 1, url.Length - url.LastIndexOf('/') - 1);
            if (parameters == null)
            {
                parameters = new Dictionary<string, string>();
            }
            parameters.Add(StringDecoder.DecodedString1157(), this.product.GetApiKey());
            parameters.Add(StringDecoder.DecodedString1158(), DateTime.Now.ToUniversalTime().ToString(StringDecoder.DecodedString1159()));
            string signatureFilled = secretKey + StringDecoder.DecodedString150() + fileName + StringDecoder.DecodedString150();
            string signedUrl = url;
            // The query marker is inserted only when missing. flag is true only in that case, so
            // the first pair follows the marker directly; an existing query gets the joiner before
            // every pair, in both the URL and the signed string.
            if (!url.Contains(StringDecoder.DecodedString1060()))
            {
                signedUrl = url + StringDecoder.DecodedString1060();
            }
            bool flag = !url.Contains(StringDecoder.DecodedString1060());

            foreach (KeyValuePair<string, string> pair in parameters)
            {
                if (!flag)
                {
                    signatureFilled = signatureFilled + StringDecoder.DecodedString1059();
                    signedUrl = signedUrl + StringDecoder.DecodedString1059();
                }
                signatureFilled = signatureFilled + pair.Key + StringDecoder.DecodedString111() + pair.Value;
                signedUrl = signedUrl + pair.Key + StringDecoder.DecodedString111() + Uri.EscapeDataString(pair.Value);
                flag = false;
            }
            // The HMAC-SHA256 is keyed with the UTF-8 private key. The Base64 signature is escaped
            // because it can contain characters such as '+', '/' and '='.
            byte[] inArray = new HMACSHA256(Encoding.UTF8.GetBytes(product.GetPrivateKey())).ComputeHash(Encoding.UTF8.GetBytes(signatureFilled));
            string signature = Convert.ToBase64String(inArray);
            return signedUrl + StringDecoder.DecodedString1160() + Uri.EscapeDataString(signature);
        }
        public Product Product
        {
            get
            {
                return this.product;
            }
            set
            {
                this.product = value;
            }
        }



        /// <summary>
        /// Changing it redirects later SignUrl calls and changes which CEF cookies
        /// CreateHttpWebRequest attaches.
        /// </summary>
        public string Url
        {
            get
            {
                return this.serviceUrl;
            }
            set
            {
                this.serviceUrl = value;
            }
        }
        /// <summary>
        /// Makes no network probe; it reflects only whether a live login succeeded. After a restore
        /// from the persisted license, Online is false, so this is false.
        /// </summary>
        public bool ServerIsAvailable
        {
            get
            {
                return ((this.userInfo != null) && this.userInfo.Online);
            }
        }

        /// <summary>
        /// Goes through GetUserInfo(false), so reading it never contacts the server.
        /// </summary>
        public UserInfo UserInfo
        {
            get
            {
                return this.GetUserInfo(false);
            }
        }

        public WebException LoginException
        {
            get
            {
                return this.loginException;
            }
        }

        /// <summary>
        /// Assigning a non-null document makes GetServiceDefinitions skip the temp cache; assigning
        /// null makes the next call load it again.
        /// </summary>
        public XmlDocument ServiceDefinitions
        {
            get
            {
                return this.serviceDefinitions;
            }
            set
            {
                serviceDefinitions = value;
            }
        }
    }
}
