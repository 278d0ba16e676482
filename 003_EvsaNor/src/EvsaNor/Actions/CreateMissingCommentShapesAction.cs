/*
 * Re-attaches stored comment threads to the diagram. It loads the document's comment XML and skips
 * threads that already have a marker. For each remaining thread it searches every page for a shape
 * whose element property equals the thread's element id, makes that page active and pins the
 * comment to the shape. A thread with no matching shape is pinned with a null shape. When no
 * comment XML loads, nothing happens.
 */
using EvsaNor.CustomProperties;
using Microsoft.Office.Interop.Visio;
using System.Xml;
using EvsaNor.Constants;
using ActiveXHosts;

namespace EvsaNor.Actions
{
    public class CreateMissingCommentShapesAction
    {
        private Document visioDocument;
        private Application visioApplication;

        public CreateMissingCommentShapesAction(Application application, Document document)
        {
            visioDocument = document;
            visioApplication = application;
        }

        public void Run()
        {
            XmlDocument xmlDoc = VisioCommentManager.Instance.LoadCommentData(visioDocument);
            if (xmlDoc != null)
            {
                WriteValuesOnPages(visioDocument, xmlDoc);
            }
        }

        private void WriteValuesOnPages(Document currentDocument, XmlDocument xmlDoc)
        {
            XmlNodeList xmlNodeCommentx = xmlDoc.SelectNodes(VisioCommentManager.ThreadPath);
            foreach (XmlElement xmlNodeComment in xmlNodeCommentx)
            {

                string commentID = xmlNodeComment.GetAttribute(VisioCommentManager.ThreadIdAttribute);
                string parentID = xmlNodeComment.GetAttribute(VisioCommentManager.ThreadElementAttribute);
                // A thread that already has at least one marker counts as found, so the shape
                // search and both pin calls are skipped for it.
                bool foundExistingShape = VisioCommentManager.Instance.GetCommentMarkersByThreadId(currentDocument, commentID).Count > 0;
                string shapeId = "";

                if (!foundExistingShape)
                {
                    foreach (Page page in currentDocument.Pages)
                    {
                        foreach (Shape page_shape in page.Shapes)
                        {
                            shapeId = CustomPropertiesManager.GetCustomProperyValue(page_shape, VisioProperties.ElementPropKey);
                            if (parentID.Equals(shapeId))
                            {
                                foundExistingShape = true;
                                // The active window is moved to the matching page before the
                                // comment is pinned to the shape.
                                page.Application.ActiveWindow.Page = page;
                                new CommentPinner(visioApplication, page_shape, commentID, false).PinOrOpenComment();
                                // The break leaves only this page's shape loop; the page loop
                                // itself has no exit on the found flag.
                                break;
                            }
                        }
                    }
                }

                if (!foundExistingShape)
                {
                    // No shape on any page carries the thread's element id, so the pinner gets a
                    // null shape.
                    new CommentPinner(visioApplication, null, commentID, false).PinOrOpenComment();
                }
            }
        }
    }
}
