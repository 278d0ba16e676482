using EvsaNor.CustomProperties;
using Microsoft.Office.Interop.Visio;
using System.Xml;
using System.Xml.XPath;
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
            XmlNameTable nametable = new NameTable();
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(nametable);
            namespaceManager.AddNamespace("ns", "http://schemas.microsoft.com/visio/2003/core");
            XmlNodeList xmlNodeCommentx = xmlDoc.SelectNodes("//ns:Text[../Src[contains(., 'PageSheet')]]", namespaceManager);
            foreach (XmlNode xmlNodeComment in xmlNodeCommentx)
            {

                string commentID = xmlNodeComment.SelectSingleNode("SrcParent").Value;
                string parentID = xmlNodeComment.SelectSingleNode("DestID", namespaceManager).Value;
                bool foundExistingShape = false;
                string shapeId = "";
                foreach (Page page in currentDocument.Pages)
                {
                    foreach (Shape page_shape in page.Shapes)
                    {
                        if (VisioCommentManager.Instance.IsCommentMarkerShape(page_shape))
                        {
                            shapeId = CustomPropertiesManager.GetCustomProperyValue(page_shape, "ShapePropertyValue_0");
                            if (commentID.Equals(shapeId))
                            {
                                foundExistingShape = true;
                                break;
                            }
                        }
                    }
                }

                if (!foundExistingShape)
                {
                    foreach (Page page in currentDocument.Pages)
                    {
                        foreach (Shape page_shape in page.Shapes)
                        {
                            shapeId = CustomPropertiesManager.GetCustomProperyValue(page_shape, "ShapePropertyValue_16");
                            if (parentID.Equals(shapeId))
                            {
                                foundExistingShape = true;
                                page.Application.ActiveWindow.Page = page;
                                new CommentPinner(visioApplication, page_shape, commentID, false).PinOrOpenComment();
                                break;
                            }
                        }
                    }
                }

                if (!foundExistingShape)
                {
                    new CommentPinner(visioApplication, null, commentID, false).PinOrOpenComment();
                }
            }
        }
    }
}
