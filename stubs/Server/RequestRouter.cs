// Part of the stand-in replacement of the add-in's remote collaboration service (not the real
// service): answers each request of CommonGARLATORServiceClient by its route. Routes, parameter,
// element and attribute names are the client's hidden strings as this build's StringDecoder
// stand-in returns them ("DecodedStringN"). Sign-in accepts any non-empty token; subscriptions and
// trial always refuse, so the add-in runs unlicensed. Nothing here writes the add-in's licence cache.
// Feedback reports and repository saves are stored in the data folder; links of the navigation
// definitions and the sign-in/trial pages are answered with a plain page.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace GarlatorServer
{
    public class RequestRouter
    {
        // Routes (the path appended to the client's base URL).
        public const string UserRoute = "DecodedString1120";
        public const string SubscriptionsRoute = "DecodedString1122";
        public const string TrialRoute = "DecodedString1137";
        public const string LogRoute = "DecodedString1144";
        public const string ServicesRoute = "DecodedString1095";
        public const string NavigationRoute = "DecodedString1097";
        public const string FeedbackRoute = "DecodedString1086";
        public const string LoginPageRoute = "DecodedString1133";
        public const string TrialPageRoute = "DecodedString1134";
        public const string AvatarRoute = "avatar.png";
        public const string PageSuffix = ".html";
        public const string RepositoriesRoute = "DecodedString1090";
        public const string RepositoryContentRoute = "DecodedString1093";
        public const string RepositorySaveRoute = "repository.save";
        public const string RepositoryFileRoute = "repository.file";
        public const string UpdateRoute = "";
        public const string FrameworkSuffix = ".json";

        // Methods the client sets on HttpWebRequest.Method (sent as they are).
        public const string PostMethod = "DecodedString1101";
        public const string LogoutMethod = "DecodedString1146";

        // Parameters, the user element and its attributes, the "not signed in" error code.
        public const string TokenParameter = "DecodedString1140";
        public const string UserElement = "DecodedString1124";
        public const string NameAttribute = "DecodedString212";
        public const string EmailAttribute = "DecodedString1126";
        public const string TokenAttribute = "DecodedString1127";
        public const string ImageAttribute = "DecodedString1128";
        public const string NotSignedInCode = "DecodedString1143";

        // Feedback: the message parameter; UploadFiles starts each part with this mark and a
        // boundary line, then the (hidden, name-less) disposition and type lines, then the file.
        public const string MessageParameter = "DecodedString92";
        public const string PartMark = "DecodedString1113";
        public const string PartHeaders = "DecodedString1114DecodedString1115";

        // Repository: an element with id and name is a repository, one with a path an entry (a
        // folder when it has child elements); the repository parameter and the one repository.
        public const string IdAttribute = "DecodedString209";
        public const string PathAttribute = "DecodedString1092";
        public const string RepositoryParameter = "DecodedString1091";
        public const string RepositoryId = "personal";
        public const string RepositoryFolder = "Models";

        public const string SessionCookie = "GarlatorSession";

        // A 1x1 transparent PNG: the user's picture.
        private const string AvatarPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";

        private readonly SessionStore _sessions;
        private readonly DefinitionsStore _definitions;
        private readonly ServiceRunner _services;
        private readonly string _logFile;
        private readonly string _dataFolder;
        private readonly string _baseUrl;
        private readonly object _logLock = new object();

        public RequestRouter(SessionStore sessions, DefinitionsStore definitions, string dataFolder, string baseUrl)
        {
            _sessions = sessions;
            _definitions = definitions;
            _logFile = Path.Combine(dataFolder, "log.txt");
            _dataFolder = dataFolder;
            _baseUrl = baseUrl;
            _services = new ServiceRunner(definitions, dataFolder, baseUrl);
        }

        public void Handle(HttpListenerContext context)
        {
            ServiceRequest request = null;
            int status;
            try
            {
                request = ServiceRequest.Parse(context.Request, SessionCookie);
                status = Route(request, context.Response);
            }
            catch (Exception e)
            {
                status = WriteError(context.Response, 500, "ServerError", e.Message);
            }
            Console.WriteLine(Describe(context.Request.HttpMethod, request, status));
            try
            {
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away.
            }
        }

        private int Route(ServiceRequest request, HttpListenerResponse response)
        {
            string method = request.Method.ToUpperInvariant();
            switch (request.Route)
            {
                case UserRoute:
                    if (request.Method == LogoutMethod || method == "DELETE")
                    {
                        return Logout(request, response);
                    }
                    if (request.Method == PostMethod || method == "POST")
                    {
                        return Login(request, response);
                    }
                    return UserInfo(request, response);
                case SubscriptionsRoute:
                    // Never a subscription: a well-formed document without any.
                    return WriteXml(response, 200, Encoding.UTF8.GetBytes("<subscriptions />"));
                case TrialRoute:
                    return WriteError(response, 403, "TrialRefused", "No trial is offered by this server.");
                case LogRoute:
                    Record(request);
                    return WriteXml(response, 200, new byte[0]);
                case ServicesRoute:
                    if (request.Get(ServiceRunner.IdParameter) != null)
                    {
                        return _services.WritePostUrl(request.Get(ServiceRunner.IdParameter), response);
                    }
                    return WriteDefinitions(response, "services.xml");
                case ServiceRunner.PostRoute:
                    return _services.Run(request, response);
                case ServiceRunner.DownloadRoute:
                    return _services.Download(request, response);
                case NavigationRoute:
                    return WriteDefinitions(response, "navigation.xml");
                case FeedbackRoute:
                    return StoreFeedback(request, response);
                case LoginPageRoute:
                case TrialPageRoute:
                    return WritePage(request, response);
                case RepositoriesRoute:
                    return WriteXml(response, 200, BuildXml(writer =>
                    {
                        writer.WriteStartElement("repositories");
                        writer.WriteStartElement("repository");
                        writer.WriteAttributeString(IdAttribute, RepositoryId);
                        writer.WriteAttributeString(NameAttribute, "Personal");
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }));
                case RepositoryContentRoute:
                    return WriteRepositoryContent(request, response);
                case RepositorySaveRoute:
                    return SaveToRepository(request, response);
                case RepositoryFileRoute:
                    string file = Path.Combine(RepositoryPath(), Path.GetFileName(request.Get("name") ?? ""));
                    return File.Exists(file) ? WriteXml(response, 200, File.ReadAllBytes(file)) : WriteError(response, 404, "NotFound", "No such file.");
                case UpdateRoute:
                    // OldUpdateManager's update check (the base URL itself): update.xml, no newer version unless the data folder says so.
                    return WriteDefinitions(response, "update.xml");
                case AvatarRoute:
                    response.ContentType = "image/png";
                    return Write(response, 200, Convert.FromBase64String(AvatarPng));
                default:
                    if (request.Route.EndsWith(PageSuffix, StringComparison.Ordinal))
                    {
                        return WritePage(request, response);
                    }
                    if (request.Route.EndsWith(FrameworkSuffix, StringComparison.Ordinal))
                    {
                        // An accelerator framework (the Frameworks link names them): frameworks/<name>.json.
                        byte[] framework = _definitions.Read(Path.Combine("frameworks", Path.GetFileName(request.Route)));
                        return framework == null ? WriteError(response, 404, "NotFound", "No such framework.") : Write(response, 200, framework);
                    }
                    return WriteError(response, 404, "NotFound", "No such call: " + request.Route);
            }
        }

        private int Login(ServiceRequest request, HttpListenerResponse response)
        {
            string token = request.Get(TokenParameter);
            if (string.IsNullOrEmpty(token))
            {
                return WriteError(response, 401, NotSignedInCode, "Sign-in needs a token.");
            }
            string session = _sessions.Create(token);
            response.AppendHeader("Set-Cookie", SessionCookie + "=" + session + "; Path=/; HttpOnly");
            return WriteXml(response, 200, UserDocument(token));
        }

        private int UserInfo(ServiceRequest request, HttpListenerResponse response)
        {
            string token = _sessions.Find(request.SessionId);
            if (token == null)
            {
                return WriteError(response, 401, NotSignedInCode, "Not signed in.");
            }
            return WriteXml(response, 200, UserDocument(token));
        }

        private int Logout(ServiceRequest request, HttpListenerResponse response)
        {
            _sessions.End(request.SessionId);
            response.AppendHeader("Set-Cookie", SessionCookie + "=; Path=/; Expires=Thu, 01 Jan 1970 00:00:00 GMT");
            return WriteXml(response, 200, new byte[0]);
        }

        /// <summary>
        /// The user element: token "alice" gives name "alice" and e-mail "alice@localhost"; a token
        /// that is an e-mail address gives its local part as the name.
        /// </summary>
        private byte[] UserDocument(string token)
        {
            int at = token.IndexOf('@');
            string name = at > 0 ? token.Substring(0, at) : token;
            string email = at > 0 ? token : token + "@localhost";
            return BuildXml(writer =>
            {
                writer.WriteStartElement(UserElement);
                writer.WriteAttributeString(NameAttribute, name);
                writer.WriteAttributeString(EmailAttribute, email);
                writer.WriteAttributeString(TokenAttribute, token);
                writer.WriteAttributeString(ImageAttribute, _baseUrl + AvatarRoute);
                writer.WriteEndElement();
            });
        }

        private void Record(ServiceRequest request)
        {
            StringBuilder line = new StringBuilder(DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ"));
            foreach (KeyValuePair<string, string> pair in request.Parameters)
            {
                line.Append('\t').Append(OneLine(pair.Key)).Append('=').Append(OneLine(pair.Value));
            }
            if (request.Body != null)
            {
                line.Append("\tbody=").Append(OneLine(request.Body));
            }
            lock (_logLock)
            {
                File.AppendAllText(_logFile, line + Environment.NewLine, new UTF8Encoding(false));
            }
        }

        private int WriteDefinitions(HttpListenerResponse response, string fileName)
        {
            byte[] content = _definitions.Read(fileName);
            if (content == null)
            {
                return WriteError(response, 404, "NotFound", "No definitions file " + fileName + ".");
            }
            // Links name the server as {base}.
            string text = Encoding.UTF8.GetString(content).Replace("{base}", _baseUrl);
            return WriteXml(response, 200, Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Stores a feedback report in the data folder: feedback/N/message.txt and the files in
        /// the order sent (file1: the screenshot when one is sent, then the current drawing).
        /// </summary>
        private int StoreFeedback(ServiceRequest request, HttpListenerResponse response)
        {
            string message = request.Get(MessageParameter);
            if (string.IsNullOrEmpty(message))
            {
                return WriteError(response, 400, "NoMessage", "Feedback needs a message.");
            }
            string folder = Path.Combine(_dataFolder, "feedback", DateTime.UtcNow.ToString("yyyyMMddHHmmssfff"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "message.txt"), message, new UTF8Encoding(false));
            int number = 0;
            foreach (byte[] content in Parts(request))
            {
                number++;
                File.WriteAllBytes(Path.Combine(folder, "file" + number), content);
            }
            return WriteXml(response, 200, new byte[0]);
        }

        /// <summary>
        /// The files of a multipart POST of UploadFiles, in the order sent.
        /// </summary>
        private static List<byte[]> Parts(ServiceRequest request)
        {
            // Latin-1 keeps each byte as one character.
            Encoding bytes = Encoding.GetEncoding(28591);
            string body = request.BodyBytes == null ? "" : bytes.GetString(request.BodyBytes);
            body = Regex.Replace(body, Regex.Escape(PartMark) + @"\w+" + Regex.Escape(PartMark) + "$", "");
            List<byte[]> parts = new List<byte[]>();
            foreach (string part in Regex.Split(body, Regex.Escape(PartMark) + @"\w+\r?\n"))
            {
                if (part.StartsWith(PartHeaders, StringComparison.Ordinal))
                {
                    string content = part.Substring(PartHeaders.Length);
                    parts.Add(bytes.GetBytes(content.Substring(0, content.Length - (content.EndsWith("\r\n") ? 2 : content.EndsWith("\n") ? 1 : 0))));
                }
            }
            return parts;
        }

        private string RepositoryPath()
        {
            return Path.Combine(_dataFolder, "repository", RepositoryId, RepositoryFolder);
        }

        /// <summary>
        /// The root holds the one folder, whose path is where the client saves; the folder holds
        /// the stored files, whose paths download them.
        /// </summary>
        private int WriteRepositoryContent(ServiceRequest request, HttpListenerResponse response)
        {
            bool root = request.Get(PathAttribute) == null;
            string[] files = Directory.Exists(RepositoryPath()) ? Directory.GetFiles(RepositoryPath()) : new string[0];
            return WriteXml(response, 200, BuildXml(writer =>
            {
                writer.WriteStartElement("entries");
                if (root)
                {
                    writer.WriteStartElement("entry");
                    writer.WriteAttributeString(NameAttribute, RepositoryFolder);
                    writer.WriteAttributeString(PathAttribute, _baseUrl + RepositorySaveRoute);
                    writer.WriteElementString("folder", "");
                    writer.WriteEndElement();
                }
                foreach (string file in root ? new string[0] : files)
                {
                    writer.WriteStartElement("entry");
                    writer.WriteAttributeString(NameAttribute, Path.GetFileName(file));
                    writer.WriteAttributeString(PathAttribute, _baseUrl + RepositoryFileRoute + "?name=" + Uri.EscapeDataString(Path.GetFileName(file)));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }));
        }

        /// <summary>
        /// Stores each file of a save in the folder. The part names the file under a hidden format
        /// that drops it, so the file gets a name of its own.
        /// </summary>
        private int SaveToRepository(ServiceRequest request, HttpListenerResponse response)
        {
            Directory.CreateDirectory(RepositoryPath());
            int number = 0;
            foreach (byte[] content in Parts(request))
            {
                number++;
                File.WriteAllBytes(Path.Combine(RepositoryPath(), "model-" + DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + "-" + number + ".json"), content);
            }
            return WriteXml(response, 200, new byte[0]);
        }

        /// <summary>
        /// The page a window of the add-in shows: a plain page naming what was asked.
        /// </summary>
        private static int WritePage(ServiceRequest request, HttpListenerResponse response)
        {
            StringBuilder page = new StringBuilder("<html><body><h1>").Append(WebUtility.HtmlEncode(request.Route)).Append("</h1><ul>");
            foreach (KeyValuePair<string, string> pair in request.Parameters)
            {
                page.Append("<li>").Append(WebUtility.HtmlEncode(pair.Key + "=" + pair.Value)).Append("</li>");
            }
            response.ContentType = "text/html; charset=utf-8";
            return Write(response, 200, Encoding.UTF8.GetBytes(page.Append("</ul></body></html>").ToString()));
        }

        /// <summary>
        /// The error body ValriTroServiceException.fromWebException parses.
        /// </summary>
        internal static int WriteError(HttpListenerResponse response, int status, string code, string message)
        {
            byte[] body = BuildXml(writer =>
            {
                writer.WriteStartElement("Errors");
                writer.WriteStartElement("Error");
                writer.WriteAttributeString("code", code);
                writer.WriteAttributeString("message", message);
                writer.WriteAttributeString("userMessage", message);
                writer.WriteEndElement();
                writer.WriteEndElement();
            });
            return WriteXml(response, status, body);
        }

        internal static int WriteXml(HttpListenerResponse response, int status, byte[] body)
        {
            response.ContentType = "application/xml; charset=utf-8";
            return Write(response, status, body);
        }

        internal static int Write(HttpListenerResponse response, int status, byte[] body)
        {
            response.StatusCode = status;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            return status;
        }

        internal static byte[] BuildXml(Action<XmlWriter> write)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Encoding = new UTF8Encoding(false);
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    write(writer);
                }
                return stream.ToArray();
            }
        }

        private static string Describe(string method, ServiceRequest request, int status)
        {
            StringBuilder line = new StringBuilder();
            line.Append(DateTime.Now.ToString("HH:mm:ss")).Append(' ').Append(method);
            if (request != null)
            {
                line.Append(' ').Append(request.Route);
                foreach (KeyValuePair<string, string> pair in request.Parameters)
                {
                    line.Append(' ').Append(OneLine(pair.Key)).Append('=').Append(OneLine(pair.Value));
                }
                if (request.Body != null)
                {
                    string body = OneLine(request.Body);
                    line.Append(" body=").Append(body.Length > 200 ? body.Substring(0, 200) + "..." : body);
                }
            }
            return line.Append(" -> ").Append(status).ToString();
        }

        private static string OneLine(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
        }
    }
}
