#region

using System;
using System.Collections.Generic;
using System.Reflection;
using App.Text;
using log4net;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using EvsaNor;
using EvsaNor.Forms;
using EvsaNor.Models;
using EvsaNor.Utils;
using Application = Microsoft.Office.Interop.Visio.Application;
using Document = Microsoft.Office.Interop.Visio.Document;
using Page = Microsoft.Office.Interop.Visio.Page;
using Shape = Microsoft.Office.Interop.Visio.Shape;

#endregion

namespace EvsaNor.BpmnImportExport.Import
{
    /// <summary>
    ///     This class imports BPMN json to Visio page
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal partial class BpmnJsonImportPage
    {

        /// <summary>
        /// BPMN page
        /// </summary>
        private Microsoft.Office.Interop.Visio.Page VisioPage { get; set; }

        /// <summary>
        /// Json page
        /// </summary>
        private dynamic JsonPage { get; set; }

        /// <summary>
        /// A visio stencil
        /// </summary>
        private Document Stencil { get; set; }

        /// <summary>
        /// Bpmn json shapes to visio
        /// </summary>
        private readonly Dictionary<string, string> _bpmnToVisioId =
            new Dictionary<string, string>();

        /// <summary>
        /// Table for Bpmn json shapes and visio
        /// </summary>
        private readonly Dictionary<JObject, dynamic> _bpmnToVisioShape =
            new Dictionary<JObject, dynamic>();

        /// <summary>
        /// Save hyperlink for specific shapes
        /// </summary>
        public readonly Dictionary<Shape, string> HyperLinks =
            new Dictionary<Shape, string>();

        /// <summary>
        /// Max height of page
        /// </summary>
        private double? _maxHeight;

        /// <summary>
        ///     Bpmn Json object model
        /// </summary>
        private readonly dynamic _jsonDiagram;

        private readonly bool _autoLinePositioning;
        private readonly ProgressForm _progress;

        /// <summary>
        ///     Constructor of the class which accepts Visio document page and Json page
        /// </summary>
        /// <param name="visioPage">Visio document page</param>
        /// <param name="jsonPage">Bpmn2Json page</param>
        /// <param name="jsonDiagram">Bpmn json diagram</param>
        public BpmnJsonImportPage(Page visioPage, dynamic jsonPage,
            Microsoft.Office.Interop.Visio.Document stencil, bool autoLinePositioning, ProgressForm progress, dynamic jsonDiagram)
        {
            VisioPage = visioPage;
            JsonPage = jsonPage;
            Stencil = stencil;
            _autoLinePositioning = autoLinePositioning;
            _progress = progress;
            _jsonDiagram = jsonDiagram;
        }

        /// <summary>
        ///     This function makes basic import of Bpmn json page to Visio.
        /// </summary>
        public void Import()
        {
            // Set page name
            SetPageName(VisioPage, JsonPage);

            VisioPage.PageSheet.Ext_GetCell("User.visPageSysPropsIcon").FormulaU = (string)("\"" + JsonPage.id + "\"");

            // Set the basic tottalx, y and totalx,y of dockers
            TotalXy(null, null);
            TotalXyDockers();

            // Calculate and set maximus height of page to find the line shape Y position
            SetMaxHeight(null);

            // Mirror of Y coordinate
            MirrorY(null);

            if (!VisioPage.PageSheet.Ext_IfCellExist("Prop.JsonObject"))
            {
                VisioPage.PageSheet.Ext_AddPropRow("Prop.JsonObject", true);
            }

            VisioPage.PageSheet.Ext_UpdateJsonShape((JObject)JsonPage);

            try
            {
                VisioShapePosition visioPageSize = BpmnJsonHelper.BpmnPageCalculations(JsonPage);

                // if Visio 14 or higher use SnapExtensions
                if (Double.Parse(VisioPage.Application.Version, System.Globalization.CultureInfo.InvariantCulture) >= 14 &&
                    !_autoLinePositioning)
                    VisioPage.PageSheet["SnapExtensions"].FormulaU = "34";
                VisioPage.PageSheet.Ext_GetCell("PageWidth").set_ResultForce(VisUnitCodes.visInches,
                    visioPageSize.Width);
                VisioPage.PageSheet.Ext_GetCell("PageHeight").set_ResultForce(VisUnitCodes.visInches,
                    visioPageSize.Height);
            }
            catch (PageDoesNotHaveBoundsException)
            {


            }

            //Loop through each node
            foreach (dynamic shape in JsonPage.childShapes)
                try
                {
                    AddShapeToDocument(shape);
                }
                catch (Exception e)
                {
                    throw new Exception("Error importing shape of type " + shape.stencil.id + " with id " +
                                        shape.resourceId + ": " + e.Message, e);
                }
        }

        /// <summary>
        ///     Names the Visio page after the json page, as the export writes it (the name in the
        ///     page's properties); a page without a name keeps its own.
        /// </summary>
        private void SetPageName(Page visioPage, dynamic jsonPage)
        {
            dynamic properties = jsonPage[StringDecoder.DecodedString213()];
            if (properties != null && !String.IsNullOrWhiteSpace((string)properties.name))
            {
                visioPage.Name = (string)properties.name;
            }
        }
    }
}
