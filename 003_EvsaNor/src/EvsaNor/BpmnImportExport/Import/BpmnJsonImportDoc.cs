/*
 * Imports a JSON description into a Visio document by filling one Visio page per entry of a JSON
 * array, with BpmnJsonImportPage importing each page's shapes. Hyperlink targets from every page
 * are collected first and assigned only after all pages exist, so a link can point to a later
 * page. One progress form, sized from the whole JSON's shape count, is shared by every page import
 * and is closed even when an import throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Text;
using EvsaNor.BpmnImportExport.Import;
using EvsaNor.Forms;
using EvsaNor.Utils;
using log4net;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Action = System.Action;

namespace EvsaNor.BpmnImportExport.Import
{
    public class BpmnJsonImportDoc : AbstractBpmnJsonImport
    {
        private readonly dynamic _jsonContent;
        private Document _collabDoc;
        private Document _doc;

        /// <summary>
        ///     Constructor of Bpmn Visio json importer
        /// </summary>
        /// <param name="jsonContent">Json file content</param>
        public BpmnJsonImportDoc(String jsonContent)
        {
            // JObject.Parse throws on malformed JSON, so a bad file fails here; the field is
            // dynamic so members can be read by name below.
            _jsonContent = JObject.Parse(jsonContent);
        }

        /// <summary>
        ///     Transform json file to Visio
        /// </summary>
        /// <param name="document">Reference to the active document</param>
        /// <returns>The reference to the usable document</returns>
        public Document ConvertToVisioDocument(Document document)
        {
            document.Application.ActiveWindow.WindowState = (int)VisWindowStates.visWSMaximized;
            _doc = document;
            _collabDoc = VisioMacroUtil.GetCollaboration(document.Application);
            var progress = new ProgressForm(BpmnJsonHelper.DocumentShapesCount(_jsonContent), "Import");
            var dictShapeHyperlinks = new Dictionary<Shape, string>();
            BeforeImportPerf();
            try
            {
                // Document-level data is written to the document sheet before any page is
                // imported.
                document.DocumentSheet.Ext_UpdateJsonShape((JObject)_jsonContent);
                // Case definitions are only passed to the comment manager when that member is
                // present in the JSON.
                if (_jsonContent[StringDecoder.DecodedString281()].diagramCaseDefinitions != null)
                {
                    VisioCommentManager.Instance.Process(_doc, _jsonContent[StringDecoder.DecodedString281()].diagramCaseDefinitions[StringDecoder.DecodedString226()], null, false);
                }
                var index = 0;
                // JSON entry at index i fills Visio page i+1 because Pages is 1-based; existing
                // pages are reused and missing ones added, e.g. three entries in a one-page
                // document reuse page 1 and add pages 2 and 3.
                while (index < _jsonContent[StringDecoder.DecodedString219()].Count)
                {
                    // add page if not exist.
                    if (document.Pages.Count < index + 1)
                        document.Pages.Add();

                    // retrieve page
                    var page = document.Pages[index + 1];
                    VisioMacroUtil.AddPageCells(page);
                    
                    var importPage = new BpmnJsonImportPage(page, _jsonContent[StringDecoder.DecodedString219()][index], _collabDoc, false, progress, _jsonContent);
                    importPage.Import();
                    // A shape key already collected is overwritten by the later value.
                    importPage.HyperLinks.ToList().ForEach(c => dictShapeHyperlinks[c.Key] = c.Value);
                    index++;
                }
                SetHyperLink(dictShapeHyperlinks);
            }
            finally
            {
                // In finally so BeforeImportPerf is always paired with AfterImportPerf.
                AfterImportPerf();
                progress.Close();
            }

            // View errors are swallowed so a failed view change does not lose a completed import.
            try
            {
                document.Application.ActiveWindow.Page = document.Pages[1];
                document.Application.ActiveWindow.ViewFit = (int)VisWindowFit.visFitPage;
            }
            catch
            {
            }

            return document;
        }

        /// <summary>
        /// Link Hyperlink shape to page
        /// </summary>
        private void SetHyperLink(Dictionary<Shape, string> c)
        {
            foreach (Page page in _doc.Pages)
            {
                // Each page's BPMN shape id is read once, and every shape whose link target equals
                // it is linked to that page.
                var pageShapeId = (string)page.PageSheet.Ext_GetCellValue(VisioStructureConst.BPMN_shape_id);
                foreach (var keyValuePair in c)
                {
                    if (keyValuePair.Value == pageShapeId)
                    {
                        VisioMacroUtil.AssignHyperLink(keyValuePair.Key, page);
                    }
                }
            }
        }
    }
}
