/*
 * Maps each Visio document to an HTML window through one static dictionary shared by every caller.
 * Lookups either throw, return null, or remove the entry when the document is missing.
 */
using System.Collections.Generic;
using EvsaNor.API;
using EvsaNor.Forms;
using Microsoft.Office.Interop.Visio;

namespace App
{
    /// <summary>
    /// Keeps the HTML window opened for each document.
    /// </summary>
    internal class HtmlWindowRegistry
    {
        private static Dictionary<Document, HTMLWindow> windows = new Dictionary<Document, HTMLWindow>();

        /// <summary>
        /// Indexes the dictionary directly, so a document with no entry raises
        /// KeyNotFoundException; the url and client arguments are not read.
        /// </summary>
        public static HTMLWindow GetHtmlWindow(string url, VisioGarlatorServiceClient client, Document document)
        {
            return windows[document];
        }

        /// <summary>
        /// Returns null, instead of throwing, when the document has no entry.
        /// </summary>
        public static HTMLWindow FindHtmlWindow(Document document)
        {
            if (windows.ContainsKey(document))
            {
                return windows[document];
            }
            return null;
        }

        /// <summary>
        /// A null document, or one with no entry, is ignored.
        /// </summary>
        public static void RemoveHtmlWindow(Document document)
        {
            if (document != null && windows.ContainsKey(document))
            {
                windows.Remove(document);
            }
        }
    }
}
