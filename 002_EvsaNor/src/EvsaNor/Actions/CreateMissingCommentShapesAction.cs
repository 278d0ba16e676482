/*
 * Reconciles the BPMN notes of an XML model obtained for a Visio document with that document's
 * shapes, opening a comment for each note. Run fetches the XML and passes it with the document to
 * ProcessXmlDocument. ProcessXmlDocument walks every note and tries three outcomes in order. A
 * filtered shape that already carries the note's generated ID ends that note's handling.
 * Otherwise, a shape whose note-reference property holds the ID gets a comment opened on it.
 * Otherwise, a comment is opened with no shape.
 */
namespace EvsaNor.Actions {
    [System.Runtime.InteropServices.ComVisible(true)]
    public class CreateMissingCommentShapesAction {
        private Microsoft.Office.Interop.Visio.Document _document;
        private Microsoft.Office.Interop.Visio.VisioApplication2 _application;

        public CreateMissingCommentShapesAction(Microsoft.Office.Interop.Visio.VisioApplication2 application, Microsoft.Office.Interop.Visio.Document document) {
            this._document = document;
            this._application = application;
        }

        public void Run() {
            // A null XML result makes Run return without touching the document.
            System.Xml.XmlDocument bpmnXmlDocument = global::App.AddinHost.C().a(_document);

            if (bpmnXmlDocument != null) {
                ProcessXmlDocument(_document, bpmnXmlDocument);
            }
        }

        private void ProcessXmlDocument(Microsoft.Office.Interop.Visio.Document document, System.Xml.XmlDocument bpmnXmlDocument) {
            System.Xml.XmlNameTable nt = new System.Xml.NameTable();
            System.Xml.XmlNamespaceManager nsmgr = new System.Xml.XmlNamespaceManager(nt);
            // Binding the prefix lets the XPath queries below name BPMN elements and attributes;
            // XPath matches on the namespace URI, so the prefix used inside the XML itself does
            // not have to match.
            nsmgr.AddNamespace(ZenvoNia.Resources2.ResourcesManager.BPMN_PREFIX, ZenvoNia.Resources2.ResourcesManager.BPMN_NAMESPACE);

            System.Xml.XmlNodeList notes = bpmnXmlDocument.SelectNodes("//" + ZenvoNia.Resources2.ResourcesManager.BPMN_PREFIX + ":note", nsmgr);

            // Each note needs both its text node and its prefixed generated-ID attribute; if
            // either is missing, SelectSingleNode returns null, reading Value throws
            // NullReferenceException, and the remaining notes are not processed.
            foreach (System.Xml.XmlNode noteXml in notes) {
                //text
                string text = noteXml.SelectSingleNode(EvsaNor.Resources2.ResourcesManager.XML_ATTRIBUTE_TEXT).Value;

                //generated id
                string generatedID = noteXml.SelectSingleNode("@" + ZenvoNia.Resources2.ResourcesManager.BPMN_PREFIX + ":" + EvsaNor.Resources2.ResourcesManager.XML_ELEMENT_GENERATED_ID, nsmgr).Value;

                //searching for the existence of a visio comment shape matching the note generated id
                bool isCommentShapeFound = false;
                string foundCommentId = ZenvoNia.Resources2.ResourcesManager.EMPTY_STRING;

                foreach (Microsoft.Office.Interop.Visio.Page page in document.Pages) {
                    foreach (Microsoft.Office.Interop.Visio.Shape shape in page.Shapes) {
                        // Only shapes for which AddinHost.C().a returns true are compared; string
                        // Equals is ordinal, and a null property value never matches.
                        if (global::App.AddinHost.C().a(shape)) {
                            foundCommentId = EvsaNor.CustomProperties.CustomPropertiesManager.GetCustomProperyValue(shape, LordeTorAutoUpdater.Resources2.ResourcesManager.CUSTOM_PROPERTY_NAME_GENERATED_ID);

                            if (generatedID.Equals(foundCommentId)) {
                                isCommentShapeFound = true;
                                break;
                            }
                        }
                    }
                }

                //searching for the existence of a visio shape with the same note id
                if (!isCommentShapeFound) {
                    string foundNoteId;

                    foreach (Microsoft.Office.Interop.Visio.Page page in document.Pages) {
                        foreach (Microsoft.Office.Interop.Visio.Shape shape in page.Shapes) {
                            // Unlike the first pass, every shape on every page is checked here,
                            // with no filter.
                            foundNoteId = EvsaNor.CustomProperties.CustomPropertiesManager.GetCustomProperyValue(shape, LordeTorAutoUpdater.Resources2.ResourcesManager.CUSTOM_PROPERTY_NAME_NOTE_REFERENCE);

                            if (generatedID.Equals(foundNoteId)) {
                                isCommentShapeFound = true;
                                // Switching the active window to this page first puts the matched
                                // shape in view when its comment opens.
                                page.Application.ActiveWindow.Page = page;
                                new global::App.CommentOpenCommand(_application, shape, text, false).Open();
                                break;
                            }
                        }
                    }
                }

                if (!isCommentShapeFound) {
                    //create the missing comment shape
                    new global::App.CommentOpenCommand(_application, null, text, false).Open();
                }
            }
        }
    }
}
