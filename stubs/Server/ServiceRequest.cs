// Part of the stand-in replacement of the add-in's remote collaboration service (not the real
// service): one request as the add-in's CommonGARLATORServiceClient sends it.
//
// The client hides every path, separator and parameter name behind StringDecoder, whose stand-in
// returns the member's own name. SignUrl therefore builds
//   base + "DecodedString1120" + "DecodedString1060" + k + "DecodedString111" + v
//        + "DecodedString1059" + k + "DecodedString111" + v ... + "DecodedString1160" + signature
// (the "?", "=", "&" and "&signature=" of the real service are hidden strings too), all in the path.
// LogMessage builds base + "DecodedString1144" + k + "DecodedString111" + v + "DecodedString1059" ...
// A plain "?k=v&k=v" query is read as well.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace GarlatorServer
{
    public class ServiceRequest
    {
        public const string NamePrefix = "DecodedString";
        public const string QueryMark = "DecodedString1060";
        public const string PairSeparator = "DecodedString1059";
        public const string ValueSeparator = "DecodedString111";
        public const string SignatureMark = "DecodedString1160";

        private static readonly Regex _routeName = new Regex("^" + NamePrefix + "[0-9]+");

        private readonly List<KeyValuePair<string, string>> _parameters = new List<KeyValuePair<string, string>>();

        public string Method { get; private set; }

        public string Route { get; private set; }

        public string Body { get; private set; }

        /// <summary>
        /// The body as it came (a posted file may be gzip-compressed).
        /// </summary>
        public byte[] BodyBytes { get; private set; }

        /// <summary>
        /// The request's headers.
        /// </summary>
        public System.Collections.Specialized.NameValueCollection Headers { get; private set; }

        public string SessionId { get; private set; }

        public IList<KeyValuePair<string, string>> Parameters
        {
            get { return _parameters; }
        }

        public string Get(string name)
        {
            foreach (KeyValuePair<string, string> pair in _parameters)
            {
                if (pair.Key == name)
                {
                    return pair.Value;
                }
            }
            return null;
        }

        public static ServiceRequest Parse(HttpListenerRequest request, string sessionCookie)
        {
            ServiceRequest result = new ServiceRequest();
            result.Method = request.HttpMethod;
            string raw = request.RawUrl ?? "/";
            string query = null;
            int mark = raw.IndexOf('?');
            if (mark >= 0)
            {
                query = raw.Substring(mark + 1);
                raw = raw.Substring(0, mark);
            }

            // The route is the first path segment that is a hidden name (the base URL may carry a path).
            int start = raw.IndexOf("/" + NamePrefix, StringComparison.Ordinal);
            string rest = start >= 0 ? raw.Substring(start + 1) : raw.Substring(raw.LastIndexOf('/') + 1);
            Match route = _routeName.Match(rest);
            if (route.Success)
            {
                result.Route = route.Value;
                rest = rest.Substring(route.Length);
            }
            else
            {
                result.Route = Uri.UnescapeDataString(rest);
                rest = "";
            }
            if (rest.StartsWith(QueryMark, StringComparison.Ordinal))
            {
                rest = rest.Substring(QueryMark.Length);
            }
            string signature = null;
            int signatureAt = rest.IndexOf(SignatureMark, StringComparison.Ordinal);
            if (signatureAt >= 0)
            {
                signature = rest.Substring(signatureAt + SignatureMark.Length);
                rest = rest.Substring(0, signatureAt);
            }
            result.AddPairs(rest, PairSeparator, ValueSeparator);
            if (signature != null)
            {
                result.Add(SignatureMark, signature);
            }
            if (query != null)
            {
                result.AddPairs(query, "&", "=");
            }

            if (request.HasEntityBody)
            {
                using (MemoryStream bytes = new MemoryStream())
                {
                    request.InputStream.CopyTo(bytes);
                    result.BodyBytes = bytes.ToArray();
                }
                result.Body = (request.ContentEncoding ?? Encoding.UTF8).GetString(result.BodyBytes);
            }
            result.Headers = request.Headers;
            result.SessionId = ReadCookie(request.Headers["Cookie"], sessionCookie);
            return result;
        }

        private void AddPairs(string text, string pairSeparator, string valueSeparator)
        {
            foreach (string pair in text.Split(new[] { pairSeparator }, StringSplitOptions.RemoveEmptyEntries))
            {
                // From index 1: a name is never empty, and a value may itself start with a digit.
                int at = pair.Length > 1 ? pair.IndexOf(valueSeparator, 1, StringComparison.Ordinal) : -1;
                if (at < 0)
                {
                    Add(pair, "");
                }
                else
                {
                    Add(pair.Substring(0, at), pair.Substring(at + valueSeparator.Length));
                }
            }
        }

        private void Add(string name, string value)
        {
            _parameters.Add(new KeyValuePair<string, string>(Unescape(name), Unescape(value)));
        }

        private static string Unescape(string text)
        {
            try
            {
                return Uri.UnescapeDataString(text);
            }
            catch (UriFormatException)
            {
                return text;
            }
        }

        private static string ReadCookie(string header, string name)
        {
            if (string.IsNullOrEmpty(header))
            {
                return null;
            }
            foreach (string part in header.Split(';', ','))
            {
                int at = part.IndexOf('=');
                if (at > 0 && part.Substring(0, at).Trim() == name)
                {
                    return part.Substring(at + 1).Trim();
                }
            }
            return null;
        }
    }
}
