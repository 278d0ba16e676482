/*
 * Copies an identifier from a linked Visio page into the JSON element of a sub-process shape, and
 * turns escaped line feeds back into real ones. The hyperlink walk reads the original Visio shape
 * behind a cached shape and writes straight into the dynamic JSON object.
 */
using System;
using System.Linq;
using App.Text;
using EvsaNor.Managers;
using EvsaNor.Models;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;

namespace EvsaNor.BpmnImportExport.Export
{
    internal partial class BpmnJsonExportPage
    {
        /// <summary>
        /// Get a shape from loaded shape caches
        /// </summary>
        private ShapeCached GetShapeByNameU(string pageName, string nameU)
        {
            // The result depends on what the CacheManager singleton has already loaded for that
            // page.
            return CacheManager.Instance.GetShape(pageName, nameU);
        }

        /// <summary>
        /// Set properties from visio shape of collapsed/expanded sub-process to json object
        /// </summary>
        private void SetSubProcessProperties(ShapeCached visioShape, dynamic jsonShape)
        {
            // Only elements of one decoded type are handled, and shapes with no hyperlinks are
            // skipped.
            if (jsonShape.bpmnElement.type == StringDecoder.DecodedString269()
                && visioShape.OriginalShape.Hyperlinks != null)
            {
                foreach (Hyperlink hyperlink in visioShape.OriginalShape.Hyperlinks)
                {
                    // Only links within the document qualify: no external address, but a non-blank
                    // sub-address.
                    if (string.IsNullOrWhiteSpace(hyperlink.Address) 
                        && !string.IsNullOrWhiteSpace(hyperlink.SubAddress))
                    {
                        // find page that it linked to
                        foreach (Page page in visioShape.OriginalShape.Document.Pages)
                        {
                            // Each matching hyperlink overwrites properties.id, so the last match
                            // wins.
                            if (page.NameU == hyperlink.SubAddress)
                            {
                                //it is linked page
                                jsonShape.properties.id = page.PageSheet.Ext_GetCellValue(StringDecoder.DecodedString171());
                            }
                        }
                    }
                }
            }
        }

        private string FixLineFeedToVisio(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                // The two characters backslash and n become one newline, so a\nb splits into two
                // lines.
                return text.Replace(@"\n", "\n");
            }

            // Both null and empty input return null.
            return null;
        }
    }
}
