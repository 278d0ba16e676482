// Part of the stand-in replacement of the add-in's remote collaboration service (not the real
// service): the remote services (validate, convert) that CommonGARLATORServiceClient.PostFileToService
// posts a file to, the post URL of each (GetServicePostURL) and the files they offer for download.
//
// The client posts "DecodedString1104" + boundary + "DecodedString112" + "DecodedString1105", the
// file (gzip-compressed when header DecodedString1107 is DecodedString1108), then "DecodedString1104"
// + boundary + "DecodedString1109"; Content-Type is "DecodedString1103" + boundary. The file's name
// is not sent (the part header's format string is a hidden string without placeholders).
//
// A service of data/services.xml: a posted drawing of the Visio stand-in is validated (every task
// without a name is logged as an error, under the shape's Prop.Id); any other posted model is
// handed back as a file of the service's extension. Each answer is added to services.txt in the
// data folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using System.Xml;

namespace GarlatorServer
{
    public class ServiceRunner
    {
        public const string IdParameter = "DecodedString209";
        public const string PostUrlElement = "DecodedString1117";
        public const string PostUrlAttribute = "DecodedString1118";
        public const string PostRoute = "service";
        public const string DownloadRoute = "download";
        public const string ContentTypePrefix = "DecodedString1103";
        public const string BoundaryStart = "DecodedString1104";
        public const string PartHeader = "DecodedString112" + "DecodedString1105";
        public const string BoundaryEnd = "DecodedString1109";
        public const string GzipHeader = "DecodedString1107";
        public const string GzipValue = "DecodedString1108";
        public const string LogNamespace = "http://log.webservice.peldabex.com";
        public const string TaskMaster = "DecodedString131";
        public const string DrawingFormat = "VisioStandIn drawing";

        private readonly DefinitionsStore _definitions;
        private readonly string _downloadFolder;
        private readonly string _baseUrl;
        private readonly string _answersFile;

        public ServiceRunner(DefinitionsStore definitions, string dataFolder, string baseUrl)
        {
            _definitions = definitions;
            _downloadFolder = Path.Combine(dataFolder, "downloads");
            _baseUrl = baseUrl;
            _answersFile = Path.Combine(dataFolder, "services.txt");
        }

        /// <summary>
        /// The post URL of service <paramref name="id"/>, or an error when the definitions lack it.
        /// </summary>
        public int WritePostUrl(string id, HttpListenerResponse response)
        {
            if (FindService(id) == null)
            {
                return RequestRouter.WriteError(response, 404, "NoSuchService", "No service " + id + " is offered.");
            }
            return RequestRouter.WriteXml(response, 200, RequestRouter.BuildXml(writer =>
            {
                writer.WriteStartElement(PostUrlElement);
                writer.WriteAttributeString(PostUrlAttribute, _baseUrl + PostRoute + "?id=" + Uri.EscapeDataString(id));
                writer.WriteEndElement();
            }));
        }

        public int Run(ServiceRequest request, HttpListenerResponse response)
        {
            XmlElement service = FindService(request.Get("id"));
            if (service == null)
            {
                return RequestRouter.WriteError(response, 404, "NoSuchService", "No service " + request.Get("id") + " is offered.");
            }
            byte[] file = ReadPostedFile(request);
            if (file == null)
            {
                return RequestRouter.WriteError(response, 400, "NoFile", "No file was posted.");
            }
            Dictionary<string, object> drawing = ReadDrawing(file);
            List<string[]> entries = drawing != null ? Validate(drawing) : null;
            string download = drawing == null ? Store(file, service.GetAttribute("extension")) : null;
            byte[] answer = RequestRouter.BuildXml(writer =>
            {
                writer.WriteStartElement("Response");
                writer.WriteAttributeString("xmlns", "log", null, LogNamespace);
                writer.WriteElementString("Success", "");
                if (download != null)
                {
                    writer.WriteStartElement("file");
                    writer.WriteAttributeString("name", "model" + Path.GetExtension(download));
                    writer.WriteAttributeString("url", _baseUrl + DownloadRoute + "?id=" + download);
                    writer.WriteEndElement();
                }
                foreach (string[] entry in entries ?? new List<string[]>())
                {
                    writer.WriteStartElement("log", "LogEntry", LogNamespace);
                    writer.WriteAttributeString("ElementId", entry[0]);
                    writer.WriteAttributeString("Severity", entry[1]);
                    writer.WriteElementString("Message", LogNamespace, entry[2]);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            });
            File.AppendAllText(_answersFile, Encoding.UTF8.GetString(answer) + Environment.NewLine);
            return RequestRouter.WriteXml(response, 200, answer);
        }

        public int Download(ServiceRequest request, HttpListenerResponse response)
        {
            string id = request.Get("id") ?? "";
            string path = Path.Combine(_downloadFolder, id);
            if (id.Length == 0 || id != Path.GetFileName(id) || !File.Exists(path))
            {
                return RequestRouter.WriteError(response, 404, "NotFound", "No such file.");
            }
            response.ContentType = "application/octet-stream";
            return RequestRouter.Write(response, 200, File.ReadAllBytes(path));
        }

        private XmlElement FindService(string id)
        {
            byte[] content = _definitions.Read("services.xml");
            if (content == null || string.IsNullOrEmpty(id))
            {
                return null;
            }
            XmlDocument document = new XmlDocument();
            document.Load(new MemoryStream(content));
            foreach (XmlElement service in document.GetElementsByTagName("service"))
            {
                if (service.GetAttribute("id") == id)
                {
                    return service;
                }
            }
            return null;
        }

        /// <summary>
        /// The file part of the multipart body, unzipped; null when the body is not the client's form.
        /// </summary>
        private static byte[] ReadPostedFile(ServiceRequest request)
        {
            string contentType = request.Headers["Content-Type"] ?? "";
            byte[] body = request.BodyBytes;
            if (!contentType.StartsWith(ContentTypePrefix, StringComparison.Ordinal) || body == null)
            {
                return null;
            }
            string boundary = contentType.Substring(ContentTypePrefix.Length);
            byte[] head = Encoding.ASCII.GetBytes(BoundaryStart + boundary + PartHeader);
            byte[] tail = Encoding.ASCII.GetBytes(BoundaryStart + boundary + BoundaryEnd);
            int length = body.Length - head.Length - tail.Length;
            if (length < 0 || Encoding.ASCII.GetString(body, 0, head.Length) != Encoding.ASCII.GetString(head)
                || Encoding.ASCII.GetString(body, body.Length - tail.Length, tail.Length) != Encoding.ASCII.GetString(tail))
            {
                return null;
            }
            byte[] file = new byte[length];
            Array.Copy(body, head.Length, file, 0, length);
            if (request.Headers[GzipHeader] == GzipValue)
            {
                using (GZipStream unzip = new GZipStream(new MemoryStream(file), CompressionMode.Decompress))
                using (MemoryStream plain = new MemoryStream())
                {
                    unzip.CopyTo(plain);
                    file = plain.ToArray();
                }
            }
            return file;
        }

        private static Dictionary<string, object> ReadDrawing(byte[] file)
        {
            try
            {
                Dictionary<string, object> drawing = new JavaScriptSerializer().DeserializeObject(Encoding.UTF8.GetString(file)) as Dictionary<string, object>;
                return drawing != null && DrawingFormat.Equals(Get(drawing, "format")) ? drawing : null;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// Log entries (element id, severity, message): one error per task without a name, and a summary.
        /// </summary>
        private static List<string[]> Validate(Dictionary<string, object> drawing)
        {
            List<string[]> entries = new List<string[]>();
            int count = 0;
            foreach (Dictionary<string, object> page in List(Get(drawing, "pages")))
            {
                count += Check(List(Get(page, "shapes")), entries);
            }
            entries.Add(new[] { "", "Info", count + " shape(s) checked, " + entries.Count + " error(s)." });
            return entries;
        }

        private static int Check(IEnumerable shapes, List<string[]> entries)
        {
            int count = 0;
            foreach (Dictionary<string, object> shape in shapes)
            {
                count++;
                string id = ((Get(Get(shape, "cells") as Dictionary<string, object>, "Prop.Id") as string) ?? "").Trim('"');
                if (TaskMaster.Equals(Get(shape, "master")) && string.IsNullOrWhiteSpace(Get(shape, "text") as string))
                {
                    entries.Add(new[] { id, "Error", "The task " + Get(shape, "name") + " (shape " + Get(shape, "id") + ") has no name." });
                }
                count += Check(List(Get(shape, "shapes")), entries);
            }
            return count;
        }

        private static object Get(Dictionary<string, object> map, string key)
        {
            object value;
            return map != null && map.TryGetValue(key, out value) ? value : null;
        }

        private static IEnumerable List(object value)
        {
            return (value as IEnumerable) ?? new object[0];
        }

        private string Store(byte[] file, string extension)
        {
            Directory.CreateDirectory(_downloadFolder);
            string id = Guid.NewGuid().ToString("N") + "." + (string.IsNullOrEmpty(extension) ? "xml" : extension);
            File.WriteAllBytes(Path.Combine(_downloadFolder, id), file);
            return id;
        }
    }
}
