/*
 * Builds one JSON document of the form {"items":[...]} by downloading every file named in the
 * server's frameworks index and joining their bodies. The result is kept in memory on the service
 * client and saved to the file cache. Later calls return the in-memory copy. When the server is
 * unavailable, the file-cache copy is returned. A NetworkException is thrown when the index link
 * is blank, or when offline with nothing cached.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using App;
using ZenvoNia.Utils;
using ZenvoNia.WebBrowser;
using EvsaNor.API;

namespace EvsaNor.Accelerators
{
    [ComVisible(true)]
    public static class AcceleratorsHelper
    {
        /// <summary>
        /// Gets the frameworks from server.
        /// if the frameworks were already loaded, return them.
        /// if server is available, build the json for client from the server files and cache it,
        /// otherwise return the cached json.
        /// </summary>
        public static string GetFrameworksFromServer()
        {
            // This lookup runs before the in-memory check, so a blank index link throws even when
            // frameworks are already held in memory.
            string serverIndex = VisioBpiServiceClient.Instance.GetLinkById(CacheIndex.frameworks);

            if (string.IsNullOrWhiteSpace(serverIndex))
            {
                throw new NetworkException();
            }

            // The index is a comma-separated list of download targets; for example "a,b" leads to
            // two requests, one per entry.
            string[] files = serverIndex.Split(',');

            if (!string.IsNullOrEmpty(VisioBpiServiceClient.Instance.Frameworks))
                return VisioBpiServiceClient.Instance.Frameworks;

            if (VisioBpiServiceClient.Instance.ServerIsAvailable)
            {
                StringBuilder allFrameworks = new StringBuilder("{\"items\":[");

                foreach (string file in files)
                {
                    ProxiedHttpWebRequest httpWebRequest = VisioBpiServiceClient.Instance.CreateHttpWebRequest
                        (file);
                    using (System.Net.HttpWebResponse response = httpWebRequest.GetResponse())
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        string seprator = ",";
                        // The comma is left out only while nothing follows the opening text, so
                        // bodies A and B give {"items":[A,B]}. Bodies are appended as-is, so each
                        // must already be a JSON value.
                        if (allFrameworks.ToString() == "{\"items\":[")
                            seprator = "";
                        allFrameworks.Append(seprator);
                        allFrameworks.Append(reader.ReadToEnd());
                    }
                }

                allFrameworks.Append("]}");

                using (var cFile = IOUtils.GenerateStreamFromString(allFrameworks.ToString()))
                {
                    // Persisting the combined JSON is what lets the offline branch below answer
                    // later without the server.
                    FileCacheUtil.SaveToCache(CacheIndex.frameworks, cFile);
                }
                VisioBpiServiceClient.Instance.Frameworks = allFrameworks.ToString();
                return allFrameworks.ToString();
            }
            else // offline scenario
            {
                Stream cacheIndex = FileCacheUtil.LoadFromCache(CacheIndex.frameworks);
                // A null stream means no frameworks were ever cached, so there is nothing to fall
                // back on.
                if (null == cacheIndex)
                {
                    throw new NetworkException();
                }

                using (StreamReader reader = new StreamReader(cacheIndex))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
