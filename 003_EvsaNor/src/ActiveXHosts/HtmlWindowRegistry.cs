using System.Collections.Generic;
using EvsaNor.Forms;
using Microsoft.Office.Interop.Visio;
using EvsaNor.API;

namespace ActiveXHosts
{
    internal class HtmlWindowRegistry
    {
        // keep track of all the windows we have created
        private static Dictionary<Document, HTMLWindow> webWindows = new Dictionary<Document, HTMLWindow>();
        public static HTMLWindow GetHtmlWindowForDocument(string url, VisioGarlatorServiceClient client, Document document)
        {
            return webWindows[document];
        }

        // find the web window if it exists
        public static HTMLWindow FindHtmlWindow(Document document)
        {
            if (webWindows.ContainsKey(document))
            {
                return webWindows[document];
            }

            return null;
        }

        // cleanup after the user called Close File
        public static void RemoveHtmlWindow(Document document)
        {
            if (document != null && webWindows.ContainsKey(document))
            {
                webWindows.Remove(document);
            }
        }
    }
}
