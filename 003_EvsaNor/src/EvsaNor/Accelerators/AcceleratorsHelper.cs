/*
 * Returns an HTML page listing available frameworks, built from fragments downloaded from each
 * comma-separated URL stored under the "Frameworks" link. The result is kept both in the service
 * client's Frameworks property and in the file cache under the same key. Later calls return the
 * in-memory copy, and offline calls read the cached file. When no link is configured, or the
 * server is unavailable and nothing is cached, NoAcceleratorAvailable is thrown.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using ZenvoNia.Utils;
using ZenvoNia.WebBrowser;
using EvsaNor.API;
using EvsaNor.Models;

namespace EvsaNor.Accelerators
{
    public static class AcceleratorsHelper
    {
        /// <summary>
        /// Retrieve the frameworks from server
        /// </summary>
        /// <returns>The string of download link of all frameworks</returns>
        /// <exception cref="NoAcceleratorAvailable"></exception>
        public static string GetFrameworksFromServer()
        {
            string urlString = VisioGarlatorServiceClient.Instance.GetLinkById("Frameworks");
            if (String.IsNullOrWhiteSpace(urlString))
            {
                // A missing link fails the call before the in-memory copy or the cache is
                // consulted.
                throw new NoAcceleratorAvailable();
            }
            string[] urlList = urlString.Split(',');
            if (!String.IsNullOrEmpty(VisioGarlatorServiceClient.Instance.Frameworks))
            {
                // Once a page has been built, every later call returns it without any network
                // request.
                return VisioGarlatorServiceClient.Instance.Frameworks;
            }

            if (VisioGarlatorServiceClient.Instance.ServerIsAvailable)
            {
                var result = new StringBuilder(
                    "<html xmlns=\"http://www.w3.org/1999/xhtml\"><head>"
                    + "<style>body{margin:0px;}tr{height:22px;}td{padding:2px; }"
                    + "th{color:#fff;padding:2px;font-weight:normal;background:#afcdec; border:1px solid #ffffff;border-right:none; }"
                    + "th.middle{border:1px solid #ffffff; border-right:none;}th.right{border:1px solid #ffffff;} "
                    + "</style></head><body><center>"
                    + "<table width=100% border=\"0\" cellspacing=\"0\">");
                foreach (string url in urlList)
                {
                    ProxiedHttpWebRequest request = VisioGarlatorServiceClient.Instance.CreateHttpWebRequest(url);
                    // No error from a request is caught here, so one failing URL ends the call
                    // with nothing cached.
                    using (HttpWebResponse response = request.GetResponse())
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        String headMark =
                            "<tr><th colspan=\"4\" class=\"middle\">Framework</th>"
                            + "<th class=\"middle\">Visio version</th><th class=\"right\">Diagram types</th></tr>";
                        // The builder still equals its starting markup only on the first URL, so
                        // the title row is emitted once: for "a,b", fragment a gets the title plus
                        // the column headers and b gets only the column headers.
                        if (result.ToString() == "<html xmlns=\"http://www.w3.org/1999/xhtml\"><head>"
                            + "<style>body{margin:0px;}tr{height:22px;}td{padding:2px; }"
                            + "th{color:#fff;padding:2px;font-weight:normal;background:#afcdec; border:1px solid #ffffff;border-right:none; }"
                            + "th.middle{border:1px solid #ffffff; border-right:none;}th.right{border:1px solid #ffffff;} "
                            + "</style></head><body><center>"
                            + "<table width=100% border=\"0\" cellspacing=\"0\">")
                        {
                            headMark = "<tr><th colspan=\"6\"><h1 style=\"margin:0;padding:0;width:641px;\">"
                                + "Click a framework link to create a new Visio diagram</h1></th></tr>"
                                + "<tr><th colspan=\"4\" class=\"middle\">Framework</th>"
                                + "<th class=\"middle\">Visio version</th><th class=\"right\">Diagram types</th></tr>";
                        }
                        result.Append(headMark);
                        // The downloaded body is appended as is, after its header rows, inside the
                        // single table.
                        result.Append(reader.ReadToEnd());
                    }
                }
                result.Append("</table></center></body> </html>");
                using (var stream = IOUtils.GenerateStreamFromString(result.ToString()))
                {
                    FileCacheUtil.SaveToCache("Frameworks", stream);
                }
                // Stored after caching so the early return above serves later calls.
                VisioGarlatorServiceClient.Instance.Frameworks = result.ToString();
                return result.ToString();
            }
            {
                //if offline, load from cache
                Stream stream = FileCacheUtil.LoadFromCache("Frameworks");
                if (stream == null)
                {
                    throw new NoAcceleratorAvailable();
                }
                using (var reader = new StreamReader(stream))
                {
                    // The cached page is returned without filling the in-memory copy, so each
                    // offline call reads the cache again.
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
