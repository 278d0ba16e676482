/*
 * Builds the JSON form of a whole Visio document for BPMN export. ExportDocument first closes the
 * document's PAF editor window. It then picks a container service by the host's version and
 * switches the active-document cache on. Each page is handed to a BpmnJsonExportPage together with
 * the shared JSON object and that service. Comment and PAF data are added under properties, and
 * the cache is switched off in a finally block.
 */
using System;
using System.Globalization;
using App.Text;

namespace ActiveXHosts
{
    using EvsaNor;
    using EvsaNor.BpmnImportExport.Container;
    using EvsaNor.BpmnImportExport.Export;
    using EvsaNor.Forms;
    using EvsaNor.Managers;
    using EvsaNor.Utils;

    using BpmnImport;

    using Microsoft.Office.Interop.Visio;

    using Newtonsoft.Json.Linq;

    internal class BpmnDocumentExporter
    {
        private readonly Document vsoDoc;

        private dynamic jsonDocument;

        public BpmnDocumentExporter(Document doc)
        {
            this.vsoDoc = doc;
        }

        public dynamic ExportDocument()
        {
            PafEditorWindow.ClosePafWindow(this.vsoDoc);

            IContainerService containerService;
            // Version is parsed with the invariant culture, so "14.0" reads as 14 and selects
            // ShapeRelationProvider, while "12.0" falls to ContainerRelationProvider.
            if (double.Parse(this.vsoDoc.Application.Version, CultureInfo.InvariantCulture) >= 14)
            {
                containerService = new ShapeRelationProvider();
            }
            else
            {
                containerService = new ContainerRelationProvider();
            }

            CacheManager.Instance.TurnOnActiveDocCache();

            this.jsonDocument = VisioExtensionMethods.Ext_getJsonShape(this.vsoDoc);
            try
            {
                // Resets this key to an empty array before any page exporter receives the same
                // jsonDocument.
                this.jsonDocument[StringDecoder.DecodedString219()] = new JArray();
                foreach (Page page in this.vsoDoc.Pages)
                {
                    new BpmnJsonExportPage(page, this.jsonDocument, containerService).Export();
                }

                this.jsonDocument.properties.Comments = VisioCommentManager.Instance.GetCommentDataForExport(this.vsoDoc).InnerXml;
                var pafData = VisioPafManager.Instance.GetPafDataForExport(this.vsoDoc);

                // PafExpressions is only set when PAF data exists; otherwise properties keeps
                // whatever Ext_getJsonShape gave it.
                if (pafData != null)
                {
                    this.jsonDocument.properties.PafExpressions = VisioPafManager.Instance.GetPafDataForExport(this.vsoDoc);
                }
            }
            finally
            {
                CacheManager.Instance.TurnOffActivetDocCache();
            }

            return this.jsonDocument;
        }
    }
}
