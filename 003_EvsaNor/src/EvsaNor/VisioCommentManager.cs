// The add-in's own EvsaNor.VisioCommentManager (missing from the tree), written from its callers
// (CommentPinner, the comment forms and actions, the toolbars, the BPMN import and export).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using ActiveXHosts;
using EvsaNor.Actions;
using EvsaNor.Constants;
using EvsaNor.CustomProperties;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using ZenvoNia.API;
using Application = Microsoft.Office.Interop.Visio.Application;

namespace EvsaNor
{
    /// <summary>
    /// Keeps the comment threads of a drawing and its comment markers: the threads' XML (as the comment
    /// pages write it: thread elements with an id and the BPMN element they are about) is kept base64
    /// encoded in a cell of the document sheet; a marker is a comment master shape on a page whose
    /// thread id cell (Labels._COMMENT_ID_CELL_NAME) names its thread and whose pin is pinned to a
    /// point of the shape it comments. It also runs the "add comment" mode: the next shape the user
    /// selects gets a comment.
    /// </summary>
    public class VisioCommentManager
    {
        /// <summary>
        /// The thread elements of the comment XML.
        /// </summary>
        public const string ThreadPath = "//thread";

        /// <summary>
        /// Attribute of a thread element: the thread id.
        /// </summary>
        public const string ThreadIdAttribute = "id";

        /// <summary>
        /// Attribute of a thread element: the id of the BPMN element (or page) the thread is about.
        /// </summary>
        public const string ThreadElementAttribute = "bpmElement";

        private const string CommentsRootElement = "comments";
        private const string CommentDataCell = "User.CommentData";
        private static readonly string[] CommentMasterNames = { "Postit", "Comment" };
        private static readonly Regex PinnedSheetPattern = new Regex(@"PNT\(Sheet\.(?<id>\d+)!", RegexOptions.CultureInvariant);

        private static VisioCommentManager _instance;
        private readonly Application _application;
        private readonly CommonGARLATORServiceClient _client;
        private bool _isInCreationMode;

        private VisioCommentManager(Application application, CommonGARLATORServiceClient client)
        {
            _application = application;
            _client = client;
            _application.SelectionChanged += OnSelectionChanged;
        }

        /// <summary>
        /// Creates the manager once and makes it watch the selection for the "add comment" mode.
        /// </summary>
        public static void Initialize(Application application, CommonGARLATORServiceClient client)
        {
            if (_instance == null)
            {
                _instance = new VisioCommentManager(application, client);
            }
        }

        public static VisioCommentManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    throw new Exception("The VisioCommentManager must first be initialized by calling the Initialize() method.");
                }
                return _instance;
            }
        }

        public Application Application
        {
            get { return _application; }
        }

        /// <summary>
        /// True while the "add comment" mode waits for the user to select the shape to comment.
        /// </summary>
        public bool IsInCreationMode
        {
            get { return _isInCreationMode; }
        }

        /// <summary>
        /// The comment marker whose thread the comment thread form shows.
        /// </summary>
        public Shape SelectedCommentMarker { get; set; }

        /// <summary>
        /// Starts the "add comment" mode.
        /// </summary>
        public void InitiateCreateComment()
        {
            _isInCreationMode = true;
            _client.Product.InvalidateToolbar();
        }

        /// <summary>
        /// Leaves the "add comment" mode.
        /// </summary>
        public void CancelCreateComment()
        {
            _isInCreationMode = false;
            _client.Product.InvalidateToolbar();
        }

        /// <summary>
        /// The comment XML of the document; an empty one when the document has no comments yet.
        /// </summary>
        public XmlDocument LoadCommentData(Document document)
        {
            return ParseCommentData(ReadCommentXml(document));
        }

        /// <summary>
        /// The comment XML of the document for the BPMN export: empty when the document has none.
        /// </summary>
        public XmlDocument GetCommentDataForExport(Document document)
        {
            XmlDocument data = new XmlDocument();
            data.XmlResolver = null;
            string xml = ReadCommentXml(document);
            if (!string.IsNullOrEmpty(xml))
            {
                data.LoadXml(xml);
            }
            return data;
        }

        /// <summary>
        /// Keeps the comment XML that a comment page saved in the document.
        /// </summary>
        public void SaveCommentData(Document document, string xml, string threadId, bool isShapePromoted)
        {
            Process(document, xml, threadId, isShapePromoted);
        }

        /// <summary>
        /// Keeps the comment XML (from which the page removed the thread) and deletes the thread's markers.
        /// </summary>
        public void SaveCommentDataAndDeleteThread(Document document, string xml, string threadId)
        {
            Process(document, xml, null, false);
            foreach (Shape marker in GetCommentMarkersByThreadId(document, threadId))
            {
                marker.Delete();
            }
        }

        /// <summary>
        /// Keeps the comment data (XML text, or a JSON value holding it) in the document; when a marker
        /// was just promoted to the thread <paramref name="threadId"/>, the thread is related to the
        /// BPMN element its markers are pinned to.
        /// </summary>
        public void Process(Document document, object commentData, string threadId, bool isShapePromoted)
        {
            WriteCommentData(document, ParseCommentData(commentData == null ? null : commentData.ToString()));
            if (isShapePromoted && threadId != null)
            {
                foreach (Shape marker in GetCommentMarkersByThreadId(document, threadId))
                {
                    UpdateRelatedBpmnElement(marker);
                }
            }
        }

        /// <summary>
        /// The ids of the threads about the BPMN element <paramref name="bpmnId"/>.
        /// </summary>
        public List<string> GetThreadIdsByBpmnId(Document document, string bpmnId)
        {
            List<string> threadIds = new List<string>();
            foreach (XmlElement thread in LoadCommentData(document).SelectNodes(ThreadPath))
            {
                if (thread.GetAttribute(ThreadElementAttribute) == bpmnId)
                {
                    threadIds.Add(thread.GetAttribute(ThreadIdAttribute));
                }
            }
            return threadIds;
        }

        /// <summary>
        /// The comment markers of the thread on all pages of the document.
        /// </summary>
        public List<Shape> GetCommentMarkersByThreadId(Document document, string threadId)
        {
            List<Shape> markers = new List<Shape>();
            foreach (Page page in document.Pages)
            {
                foreach (Shape shape in page.Shapes)
                {
                    if (IsCommentMarkerShape(shape) && threadId == GetThreadId(shape))
                    {
                        markers.Add(shape);
                    }
                }
            }
            return markers;
        }

        /// <summary>
        /// True for a shape of the comment master.
        /// </summary>
        public bool IsCommentMarkerShape(Shape shape)
        {
            return Array.IndexOf(CommentMasterNames, shape.Ext_GetMasterName()) >= 0;
        }

        /// <summary>
        /// True when the document has a shape that a comment can be added to.
        /// </summary>
        public bool IsValidTargetDocument(Document document)
        {
            if (document == null)
            {
                return false;
            }
            foreach (Page page in document.Pages)
            {
                foreach (Shape shape in page.Shapes)
                {
                    if (!IsCommentMarkerShape(shape))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Drops a new comment marker on the active page; it has no thread yet (Labels._CURRENT).
        /// </summary>
        public Shape CreateCommentShape(double x, double y)
        {
            Shape commentShape = _application.ActivePage.Drop(_application.ActiveDocument.Masters[CommentMasterNames[0]], x, y);
            commentShape.Ext_AddPropRow(Labels._COMMENT_ID_CELL_NAME, false);
            commentShape.Ext_GetCell(Labels._COMMENT_ID_CELL_NAME).FormulaU =
                Labels._COMMENT_FORMULA_STRING_PREFIX + Labels._CURRENT + Labels._COMMENT_FORMULA_STRING_PREFIX;
            return commentShape;
        }

        /// <summary>
        /// Pins the comment marker to the top right corner of the shape, so that it follows the shape.
        /// </summary>
        public void PinCommentToShapePoint(Shape shape, Shape commentShape)
        {
            string corner = "LOCTOPAR(PNT(" + shape.NameID + "!Width," + shape.NameID + "!Height)," + shape.NameID + "!EventXFMod,EventXFMod)";
            commentShape.get_CellsU("PinX").FormulaU = "GUARD(PNTX(" + corner + "))";
            commentShape.get_CellsU("PinY").FormulaU = "GUARD(PNTY(" + corner + "))";
        }

        /// <summary>
        /// The NameU of the shape the comment marker is pinned to, null when it is pinned to none.
        /// </summary>
        public string GetShapeThatCommentPinnedTo(Shape commentShape)
        {
            Shape shape = GetPinnedShape(commentShape);
            return shape == null ? null : shape.NameU;
        }

        /// <summary>
        /// Records in the comment XML the element the marker's thread is about: the BPMN id of the shape
        /// the marker is pinned to, or the id of its page.
        /// </summary>
        public void UpdateRelatedBpmnElement(Shape commentShape)
        {
            XmlDocument data = LoadCommentData(commentShape.Document);
            foreach (XmlElement thread in data.SelectNodes(ThreadPath))
            {
                if (thread.GetAttribute(ThreadIdAttribute) == GetThreadId(commentShape))
                {
                    Shape shape = GetPinnedShape(commentShape);
                    thread.SetAttribute(ThreadElementAttribute, shape != null
                        ? CustomPropertiesManager.GetCustomProperyValue(shape, VisioProperties.ElementPropKey)
                        : commentShape.ContainingPage.ID.ToString());
                    WriteCommentData(commentShape.Document, data);
                    return;
                }
            }
        }

        /// <summary>
        /// Shows the thread of the comment marker in the comment thread form, at the mouse.
        /// </summary>
        public void OpenCommentBubble(Shape commentShape)
        {
            Point position = Cursor.Position;
            new ShowCommentAction(_client, GetPinnedShape(commentShape), commentShape, position.X, position.Y).Run();
        }

        /// <summary>
        /// In the "add comment" mode, the shape the user selects gets its comment (or shows its thread).
        /// </summary>
        private void OnSelectionChanged(Window window)
        {
            if (!_isInCreationMode || window.Selection.Count != 1 || IsCommentMarkerShape(window.Selection[1]))
            {
                return;
            }
            Shape shape = window.Selection[1];
            CancelCreateComment();
            new CommentPinner(_application, shape, null, true).PinOrOpenComment();
        }

        private static Shape GetPinnedShape(Shape commentShape)
        {
            Match sheet = PinnedSheetPattern.Match(commentShape.get_CellsU("PinX").FormulaU);
            if (!sheet.Success)
            {
                return null;
            }
            try
            {
                return commentShape.ContainingPage.Shapes.get_ItemFromID(int.Parse(sheet.Groups["id"].Value));
            }
            catch (Exception)
            {
                // the shape the marker was pinned to is gone
                return null;
            }
        }

        private static string GetThreadId(Shape marker)
        {
            return marker.Ext_IfCellExist(Labels._COMMENT_ID_CELL_NAME) ? marker.Ext_GetCellValue(Labels._COMMENT_ID_CELL_NAME) : null;
        }

        private static string ReadCommentXml(Document document)
        {
            Shape sheet = document.DocumentSheet;
            return sheet.Ext_IfCellExist(CommentDataCell) ? VisioMacroUtil.DecodeFrom64(sheet.Ext_GetCellValue(CommentDataCell)) : null;
        }

        private static void WriteCommentData(Document document, XmlDocument data)
        {
            document.DocumentSheet.Ext_AddUserRow(CommentDataCell, "\"" + VisioMacroUtil.EncodeTo64(data.OuterXml) + "\"", false);
        }

        private static XmlDocument ParseCommentData(string xml)
        {
            XmlDocument data = new XmlDocument();
            data.XmlResolver = null;
            if (string.IsNullOrEmpty(xml))
            {
                data.AppendChild(data.CreateElement(CommentsRootElement));
            }
            else
            {
                data.LoadXml(xml);
            }
            return data;
        }
    }
}
