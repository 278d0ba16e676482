/*
 * Builds the JSON form of one Visio page and appends it to a diagram object supplied by the
 * caller. The constructor reads the page height and wraps the page's shapes through the container
 * service. Export fills in the name, bounds and zoom, then adds each root shape's subtree to
 * childShapes. It next invokes a method found by reflection, then makes a second pass over the
 * root shapes for outgoing and attached links.
 */
using log4net;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;
using EvsaNor.BpmnImportExport.BpmnImportExport;
using EvsaNor.BpmnImportExport.Container;
using System.Reflection;
using App.Text;

namespace EvsaNor.BpmnImportExport.Export
{
    using EvsaNor.Utils;


    /// <summary>
    /// Bpmn json export page.
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal partial class BpmnJsonExportPage
    {
        #region Private methods and fields

        /// <summary>
        /// Page height in Visio internal units, read once in the constructor.
        /// </summary>
        private double? _maxHeight;
        private readonly dynamic _jsonDiagram;
        private readonly IContainerService _containerService;
        private readonly VisioPageExportWrapper _pageWrapper;
        private readonly Page _page;

        #endregion

        #region Constructors

        public BpmnJsonExportPage(Page page, dynamic jsonDiagram, IContainerService containerService)
        {
            _jsonDiagram = jsonDiagram;
            _containerService = containerService;
            _maxHeight = page.PageSheet.get_CellsU("PageHeight").ResultIU;
            _pageWrapper = new VisioPageExportWrapper(page.Name, containerService);
            _page = page;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Export visio page to json diagram
        /// </summary>
        public void Export()
        {
            dynamic jsonPage = _page.Ext_getJsonShape();

            jsonPage[StringDecoder.DecodedString210()][StringDecoder.DecodedString209()] = StringDecoder.DecodedString211();

            // set shape name
            jsonPage[StringDecoder.DecodedString213()].name = _page.Name;

            // set bounds
            jsonPage.bounds = getBounds(_page);

            // set zoom level
            jsonPage.zoom = _page.PageSheet.Ext_GetCellValue("VdZoomFactor");

            // Replaced with an empty array so AddChildShapes appends into a fresh list rather than
            // into whatever Ext_getJsonShape returned.
            jsonPage.childShapes = new JArray();

            _pageWrapper.RootShapes.ForEach(shape => AddChildShapes(shape, jsonPage.childShapes, _page.Name));
            // Finds an instance method of this class, public or not, by a name from StringDecoder
            // and calls it with the page JSON as both arguments. If no method has that name,
            // GetMethod returns null and the Invoke call fails.
            typeof(BpmnJsonExportPage)
                .GetMethod(StringDecoder.DecodedString217(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Invoke(this, new object[] { jsonPage, jsonPage });
            _pageWrapper.RootShapes.ForEach(shape => SetOutgoingAttached(shape, jsonPage));
            // add to diagram
            _jsonDiagram[StringDecoder.DecodedString219()].Add(jsonPage);
        }

        #endregion
    }
}
