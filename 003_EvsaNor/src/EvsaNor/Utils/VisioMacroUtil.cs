using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using App.Text;
using EvsaNor.API;
using EvsaNor.CustomProperties;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Utils
{
    using Configuration = ZenvoNia.Models.Configuration;

    public static class VisioMacroUtil
    {
        /// <summary>
        /// Starts every unique shape id (Prop.Id), as VisioCellUtil.CheckPropId writes it: "_" + a GUID.
        /// </summary>
        public const string SHAPE_UNIQUE_ID_PREFIX = "_";

        /// <summary>
        /// Page-sheet cell of the 'tags' attribute code.
        /// </summary>
        public const string TAGS_ATTRIBUTE_CODE = "Prop.tags";

        /// <summary>
        /// Visio command-line switch that asks for validation of the documents it opens.
        /// </summary>
        public const string ARGUMENT_VALIDATION_ENABLED = "/ValidationEnabled";

        /// <summary>
        /// Page-sheet cell of the page width.
        /// </summary>
        public const string PAGE_WIDTH_CODE = "PageWidth";

        /// <summary>
        /// Page-sheet cell of the page height.
        /// </summary>
        public const string PAGE_HEIGHT_CODE = "PageHeight";

        // Document-sheet cell that DocumentUpgrader keeps the diagram version in ("<first>;<upgrade version>").
        private const string DocumentVersionCell = "Prop.Document_VisioVersion";

        // Cell that holds a shape's unique (BPMN) id.
        private const string UniqueIdCell = "Prop.Id";

        // Page-sheet cells that the BPMN import and the page json need.
        private const string PageJsonCell = "Prop.JsonObject";
        private const string PageBpmnIdCell = "User.visPageSysPropsIcon";

        // The add-in's BPMN 2.0 stencil, found beside the template (DefaultTemplatePath\BPMN.vst).
        private const string TemplatePathKey = "DefaultTemplatePath";
        private const string CollaborationStencil = "Collaboration.vss";

        private const string ExpandedSubProcessMaster = "Expanded Sub-Process";
        private const string CollapsedSubProcessMaster = "Sub-Process";

        // Visio's Shape Data (custom properties) window, as CustomPropertiesManager looks it up.
        private const int CustomPropertiesWindowId = 1658;

        // Event-type cells of the start, intermediate and end event masters (DynamicMasterMapping).
        private static readonly string[] _eventTypeCells =
        {
            StringDecoder.DecodedString455(), StringDecoder.DecodedString491(), StringDecoder.DecodedString525()
        };

        /// <summary>
        /// True when the document is one of the add-in's diagrams: its document sheet has the version cell.
        /// </summary>
        public static bool IsPeldabexDocument(Document document)
        {
            return document != null && document.DocumentSheet.Ext_IfCellExist(DocumentVersionCell);
        }

        /// <summary>
        /// The diagram version kept in the document sheet (the part after ';'), 0.0 when there is none.
        /// </summary>
        public static Version GetDocVersion(Document document)
        {
            string value = document.DocumentSheet.Ext_IfCellExist(DocumentVersionCell)
                ? document.DocumentSheet.Ext_GetCellValue(DocumentVersionCell)
                : string.Empty;
            string[] parts = value.Split(';');
            Version version;
            return Version.TryParse(parts[parts.Length - 1], out version) ? version : new Version(0, 0);
        }

        /// <summary>
        /// The version of the installed add-in.
        /// </summary>
        public static string GetInstalledVersion()
        {
            return typeof(VisioMacroUtil).Assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// The shape id at the end of a marker context string ("Prefix-...-ID").
        /// </summary>
        public static int ParseId(string contextString)
        {
            string separator = StringDecoder.DecodedString387();
            return int.Parse(contextString.Substring(contextString.LastIndexOf(separator) + separator.Length), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The page name between the first and the last separator of a marker context string ("Prefix-PageName-ID").
        /// </summary>
        public static string ParsePageName(string contextString)
        {
            string separator = StringDecoder.DecodedString387();
            int start = contextString.IndexOf(separator) + separator.Length;
            return contextString.Substring(start, contextString.LastIndexOf(separator) - start);
        }

        /// <summary>
        /// The master name in a shape or master name: "Task.12" gives "Task".
        /// </summary>
        public static string GetMasterNameFromName(string name)
        {
            int dot = name.LastIndexOf('.');
            int number;
            if (dot > 0 && int.TryParse(name.Substring(dot + 1), NumberStyles.None, CultureInfo.InvariantCulture, out number))
            {
                return name.Substring(0, dot);
            }
            return name;
        }

        /// <summary>
        /// The event type of an event shape ("" for none and for shapes that are no events).
        /// </summary>
        public static string GetEventType(Shape shape)
        {
            foreach (string cellName in _eventTypeCells)
            {
                if (shape.get_CellExistsU(cellName, 0) == -1)
                {
                    string eventType = shape.get_CellsU(cellName).FormulaU.Trim('"');
                    return eventType == StringDecoder.DecodedString438().Trim('"') ? string.Empty : eventType;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Gives the shape a new unique id ("_" + a GUID).
        /// </summary>
        public static void AssignUniqueId(Shape shape)
        {
            shape.Ext_GetCell(UniqueIdCell).FormulaU = "\"" + SHAPE_UNIQUE_ID_PREFIX + Guid.NewGuid() + "\"";
        }

        /// <summary>
        /// The page id and shape id of the shape that carries the unique id, null when no shape does.
        /// </summary>
        public static string[] ToVisioId(Document document, string id)
        {
            foreach (Page page in document.Pages)
            {
                Shape shape = FindShapeById(page.Shapes, id);
                if (shape != null)
                {
                    return new[] { page.ID.ToString(CultureInfo.InvariantCulture), shape.ID.ToString(CultureInfo.InvariantCulture) };
                }
            }
            return null;
        }

        /// <summary>
        /// Shows the page of the active document and selects the shape on it.
        /// </summary>
        public static void SelectShape(string pageId, string shapeId)
        {
            Application application = VisioGarlatorServiceClient.Instance.VisioApplication;
            Page page = application.ActiveDocument.Pages.get_ItemFromID(int.Parse(pageId, CultureInfo.InvariantCulture));
            application.ActiveWindow.Page = page;
            application.ActiveWindow.DeselectAll();
            application.ActiveWindow.Select(page.Shapes.get_ItemFromID(int.Parse(shapeId, CultureInfo.InvariantCulture)), (short)VisSelectArgs.visSelect);
        }

        /// <summary>
        /// The name of the page of the active document.
        /// </summary>
        public static string GetPageName(int pageId)
        {
            return VisioGarlatorServiceClient.Instance.VisioApplication.ActiveDocument.Pages.get_ItemFromID(pageId).Name;
        }

        /// <summary>
        /// Adds the cells that the page json and the BPMN import need to the page sheet.
        /// </summary>
        public static void AddPageCells(Page page)
        {
            Shape pageSheet = page.PageSheet;
            if (!pageSheet.Ext_IfCellExist(PageJsonCell))
            {
                pageSheet.Ext_AddPropRow(PageJsonCell, false);
            }
            if (!pageSheet.Ext_IfCellExist(PageBpmnIdCell))
            {
                pageSheet.Ext_AddUserRow(PageBpmnIdCell, "\"\"", false);
            }
        }

        /// <summary>
        /// Base64 of the UTF-8 bytes of the text.
        /// </summary>
        public static string EncodeTo64(string toEncode)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(toEncode));
        }

        /// <summary>
        /// The text whose UTF-8 bytes the base64 holds.
        /// </summary>
        public static string DecodeFrom64(string encodedData)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(encodedData));
        }

        /// <summary>
        /// The add-in's BPMN 2.0 stencil document, opened if it is not open yet.
        /// </summary>
        public static Document GetCollaboration(Application application)
        {
            return OpenCollaboration(application, Configuration.Instance);
        }

        /// <summary>
        /// Opens the add-in's BPMN 2.0 stencil unless it is open already.
        /// </summary>
        public static void OpenStencilWindows20(Application application, Configuration configuration)
        {
            OpenCollaboration(application, configuration);
        }

        /// <summary>
        /// Hides Visio's Shape Data window.
        /// </summary>
        public static void HideCustomProperySetsWindow()
        {
            try
            {
                VisioGarlatorServiceClient.Instance.VisioApplication.ActiveWindow.Windows.get_ItemFromID(CustomPropertiesWindowId).Visible = false;
            }
            catch (Exception)
            {
                // the window is not open
            }
        }

        /// <summary>
        /// Turns Visio's events back on (after UnregisterDocumentListener).
        /// </summary>
        public static void RegisterDocumentListener(Application application)
        {
            application.EventsEnabled = -1;
        }

        /// <summary>
        /// Turns Visio's events off, so that the add-in's document handlers do not run.
        /// </summary>
        public static void UnregisterDocumentListener(Application application)
        {
            application.EventsEnabled = 0;
        }

        /// <summary>
        /// Adds every shape of the selection to the list.
        /// </summary>
        public static void ToShapes(Selection selection, List<Shape> shapes)
        {
            foreach (Shape shape in selection)
            {
                shapes.Add(shape);
            }
        }

        /// <summary>
        /// The shapes of the page that lie inside the bounds of the container.
        /// </summary>
        public static List<Shape> GetShapesWithin(Shape container)
        {
            double[] outer = GetBounds(container);
            var shapesWithin = new List<Shape>();
            foreach (Shape shape in container.ContainingPage.Shapes)
            {
                if (shape.ID == container.ID)
                {
                    continue;
                }
                double[] inner = GetBounds(shape);
                if (inner[0] >= outer[0] && inner[1] >= outer[1] && inner[2] <= outer[2] && inner[3] <= outer[3])
                {
                    shapesWithin.Add(shape);
                }
            }
            return shapesWithin;
        }

        /// <summary>
        /// True when the shape is an expanded sub-process.
        /// </summary>
        public static bool IsExpandedSubProcess(Shape shape)
        {
            return ExpandedSubProcessMaster.Equals(shape.Ext_GetMasterName());
        }

        /// <summary>
        /// Moves the shapes to a new page and puts a collapsed sub-process linked to that page in their place.
        /// The container (may be null) is copied but left for the caller to delete; its text names the sub-process.
        /// </summary>
        public static void CreateSubProcessFromShapes(Application application, Shape container, List<Shape> shapes)
        {
            Page page = application.ActivePage;
            Selection selection = page.CreateSelection(VisSelectionTypes.visSelTypeEmpty, VisSelectMode.visSelModeSkipSuper, null);
            double[] bounds = { double.MaxValue, double.MaxValue, double.MinValue, double.MinValue };
            foreach (Shape shape in shapes)
            {
                selection.Select(shape, (short)VisSelectArgs.visSelect);
                double[] shapeBounds = GetBounds(shape);
                bounds[0] = Math.Min(bounds[0], shapeBounds[0]);
                bounds[1] = Math.Min(bounds[1], shapeBounds[1]);
                bounds[2] = Math.Max(bounds[2], shapeBounds[2]);
                bounds[3] = Math.Max(bounds[3], shapeBounds[3]);
            }
            double x = (bounds[0] + bounds[2]) / 2;
            double y = (bounds[1] + bounds[3]) / 2;

            Page subProcessPage = application.ActiveDocument.Pages.Add();
            subProcessPage.Drop(selection, x, y);

            // connectors first, so that none is gone with the shape it is glued to
            foreach (Shape shape in shapes)
            {
                if (shape.OneD == -1 && (container == null || shape.ID != container.ID))
                {
                    shape.Delete();
                }
            }
            foreach (Shape shape in shapes)
            {
                if (shape.OneD != -1 && (container == null || shape.ID != container.ID))
                {
                    shape.Delete();
                }
            }

            Shape subProcess = page.Drop(GetCollaboration(application).Masters[CollapsedSubProcessMaster], x, y);
            if (container != null)
            {
                subProcess.Text = container.Text;
            }
            SetTargetPage(subProcess, subProcessPage.ID.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Creates the sub-process content of the shape in a new blank page and shows it.
        /// </summary>
        public static void CreateNewSubProcess(Shape shape)
        {
            GlobalCreateOrShowSubProcessContent(shape, shape.Text, true);
        }

        /// <summary>
        /// Shows the page named docIdentifier (a new page when there is none or when createNewPage is set)
        /// and links the shape to it.
        /// </summary>
        public static void GlobalCreateOrShowSubProcessContent(Shape shape, string docIdentifier, bool createNewPage)
        {
            Page page = null;
            if (!createNewPage)
            {
                foreach (Page candidate in shape.Document.Pages)
                {
                    if (candidate.Name == docIdentifier)
                    {
                        page = candidate;
                        break;
                    }
                }
            }
            if (page == null)
            {
                page = shape.Document.Pages.Add();
            }
            SetTargetPage(shape, page.ID.ToString(CultureInfo.InvariantCulture));
            shape.Application.ActiveWindow.Page = page;
        }

        /// <summary>
        /// True when a sub-process can be linked to the page: a foreground page.
        /// </summary>
        public static bool IsLinkableSubProcessPage(Page page)
        {
            return page.Background == 0;
        }

        /// <summary>
        /// Links the shape to the page of the same document named pageName.
        /// </summary>
        public static void LinkToExistingSubProcess(Shape shape, string pageName)
        {
            SetTargetPage(shape, shape.Document.Pages[pageName].ID.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Links the shape to a page of another drawing ("file,page").
        /// </summary>
        public static void LinkToAnotherFile(Shape shape, string fileName, string pageName)
        {
            SetTargetPage(shape, fileName + "," + pageName);
        }

        /// <summary>
        /// Removes the shape's link to its sub-process page.
        /// </summary>
        public static void UnlinkSubProcess(Shape shape)
        {
            SetTargetPage(shape, StringDecoder.DecodedString110());
        }

        /// <summary>
        /// Links the shape to the page, so that opening the shape shows the page.
        /// </summary>
        public static void AssignHyperLink(Shape shape, Page page)
        {
            SetTargetPage(shape, page.ID.ToString(CultureInfo.InvariantCulture));
        }

        // Writes the target page custom property that MacroDispatcher.OpenLinkedPage follows:
        // a page id, "file,page", or empty for no link.
        private static void SetTargetPage(Shape shape, string target)
        {
            string cellName = StringDecoder.DecodedString279() + StringDecoder.DecodedString898();
            if (shape.get_CellExistsU(cellName, 0) == -1)
            {
                shape.get_CellsU(cellName).FormulaU = "\"" + target + "\"";
            }
            else
            {
                CustomPropertiesManager.AddCustomProperty(shape, StringDecoder.DecodedString898(), target);
            }
        }

        private static Document OpenCollaboration(Application application, Configuration configuration)
        {
            foreach (Document document in application.Documents)
            {
                if (string.Equals(document.Name, CollaborationStencil, StringComparison.OrdinalIgnoreCase))
                {
                    return document;
                }
            }
            return application.Documents.Open(Path.Combine(configuration.GetAppValue(TemplatePathKey), CollaborationStencil));
        }

        private static Shape FindShapeById(Shapes shapes, string id)
        {
            foreach (Shape shape in shapes)
            {
                if (shape.get_CellExistsU(UniqueIdCell, 0) == -1 && id.Equals(shape.get_CellsU(UniqueIdCell).get_ResultStr(0).Trim('"')))
                {
                    return shape;
                }
                Shape inner = FindShapeById(shape.Shapes, id);
                if (inner != null)
                {
                    return inner;
                }
            }
            return null;
        }

        // left, bottom, right, top in inches; a connector by its end points
        private static double[] GetBounds(Shape shape)
        {
            if (shape.OneD == -1)
            {
                double beginX = shape.get_CellsU("BeginX").get_Result(VisUnitCodes.visInches);
                double beginY = shape.get_CellsU("BeginY").get_Result(VisUnitCodes.visInches);
                double endX = shape.get_CellsU("EndX").get_Result(VisUnitCodes.visInches);
                double endY = shape.get_CellsU("EndY").get_Result(VisUnitCodes.visInches);
                return new[] { Math.Min(beginX, endX), Math.Min(beginY, endY), Math.Max(beginX, endX), Math.Max(beginY, endY) };
            }
            double left = shape.get_CellsU("PinX").get_Result(VisUnitCodes.visInches) - shape.get_CellsU("LocPinX").get_Result(VisUnitCodes.visInches);
            double bottom = shape.get_CellsU("PinY").get_Result(VisUnitCodes.visInches) - shape.get_CellsU("LocPinY").get_Result(VisUnitCodes.visInches);
            return new[]
            {
                left, bottom,
                left + shape.get_CellsU("Width").get_Result(VisUnitCodes.visInches),
                bottom + shape.get_CellsU("Height").get_Result(VisUnitCodes.visInches)
            };
        }
    }
}
