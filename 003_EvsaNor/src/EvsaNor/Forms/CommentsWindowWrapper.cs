/*
 * Hosts the comments web page in an embedded browser and registers itself as the page's scripting
 * object. JavaScript then calls the JavaScriptCallable methods to load and save comment XML and to
 * read the current user's details. The user info is fetched once in the constructor, before the
 * page loads, and the user getters return null if none was obtained. Comment data goes to and from
 * the currently active Visio document through VisioCommentManager. Thread markers on the drawing
 * are found by scanning shapes for a matching thread id, which RevealTarget, GetTitleFor and
 * CommentsThreadEntryPromoted all rely on.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ZenvoNia.Forms;
using ZenvoNia.Models;
using EvsaNor.API;
using Microsoft.Office.Interop.Visio;
using EvsaNor.Utils;
using System.Xml;
using EvsaNor.CustomProperties;

namespace EvsaNor.Forms
{
    [System.Reflection.Obfuscation(Exclude=true),
    System.Runtime.InteropServices.ComVisible(true)]

    public class CommentsWindowWrapper : InlineCefBrowser
    {
        private UserInfo userInfo;
        public UserInfo UserInfo { get { return userInfo; } set { userInfo = value; } }

        public CommentsWindowWrapper(string url) 
        {
            this.userInfo = VisioGarlatorServiceClient.Instance.GetUserInfo();

            //Register object for cef scripting now
            browser.ObjectForScripting = this;

            // The scripting object is registered before navigation so the page's script can reach
            // these methods from its first load.
            SetUrl(url, false);
            Go();
        }

        [JavaScriptCallable]
        public void CommentsSave(string xml)
        {
            Document activeDocument = VisioCommentManager.Instance.Application.ActiveDocument;

            // Writes to whatever document is active at call time, not the one active when the
            // window was created.
            VisioCommentManager.Instance.SaveCommentData(activeDocument, xml, null, true);
        }

        [JavaScriptCallable]
        public void CommentsDeleteThread(string xml, string threadId)
        {
            Document activeDocument = VisioCommentManager.Instance.Application.ActiveDocument;

            VisioCommentManager.Instance.SaveCommentDataAndDeleteThread(activeDocument, xml, threadId);
        }

        [JavaScriptCallable]
        public void RevealTarget(string threadId)
        {
            // The selection is cleared first, so when no marker matches the window ends with
            // nothing selected.
            VisioCommentManager.Instance.Application.ActiveWindow.DeselectAll();

            Document activeDocument = VisioCommentManager.Instance.Application.ActiveDocument;

            Shape shape = FindFirstCommentMarker(activeDocument, threadId);

            if (shape != null)
            {
                Window window = VisioCommentManager.Instance.Application.ActiveWindow;

                // Switches to the marker's page before scrolling, so the scroll and selection
                // apply to the page that holds the shape.
                window.Page = shape.Parent;

                // The marker's pin position, read in inches, is the point the view is scrolled to.
                double x = shape.get_CellsSRC(VisioSectionIndex.visSectionObject, VisioRowIndex.visRowXFormOut, VisioCellIndex.visXFormPinX)[VisUnitCodes.visInches];
                double y = shape.get_CellsSRC(VisioSectionIndex.visSectionObject, VisioRowIndex.visRowXFormOut, VisioCellIndex.visXFormPinY)[VisUnitCodes.visInches];

                VisioCommentManager.Instance.Application.ActiveWindow.ScrollViewTo(x, y);
                // 2 is Visio's select action, so the marker is added to the just-cleared
                // selection.
                VisioCommentManager.Instance.Application.ActiveWindow.Select(shape, 2);
            }
        }

        [JavaScriptCallable]
        public string CommentsGetUserDisplayName()
        {
            if (userInfo == null)
            {
                return null;
            }

            return userInfo.DisplayName;
        }

        [JavaScriptCallable]
        public string CommentsGetUserEmail()
        {
            if (userInfo == null)
            {
                return null;
            }

            return userInfo.Email;
        }

        [JavaScriptCallable]
        public string CommentsGetUserImageURL()
        {
            if (userInfo == null)
            {
                return null;
            }

            return userInfo.ImageUrl;
        }

        [JavaScriptCallable]
        public string CommentsInitCommentCallback()
        {
            Document activeDocument = VisioCommentManager.Instance.Application.ActiveDocument;

            XmlDocument doc = VisioCommentManager.Instance.LoadCommentData(activeDocument);

            // The whole comment store goes back to the page as one serialized XML string.
            string xml = doc.OuterXml;

            return xml;
        }

        [JavaScriptCallable]
        public void CommentsThreadEntryPromoted(string oldThreadId, string newThreadId)
        {
            VisioCommentThreadForm.Instance.HideForm();

            Shape shape = FindFirstCommentMarker(VisioGarlatorServiceClient.Instance.VisioApplication.ActiveDocument, oldThreadId);

            if (shape != null)
            {
                // Doubles embedded quotes so the id forms a valid quoted-string formula: ab"c is
                // written as "ab""c". A null id writes an empty string.
                string quotedThreadId = newThreadId == null ? "" : newThreadId.Replace("\"", "\"\"");
                shape.get_CellsSRC(VisioSectionIndex.visSectionProp, VisioRowIndex.visRowProp2, VisioCellIndex.visCustPropsValue).FormulaU = "\"" + quotedThreadId + "\"";
            }
        }

        [JavaScriptCallable]
        public string GetTitleFor(string threadId)
        {
            Document doc = VisioCommentManager.Instance.Application.ActiveDocument;

            string[] id = VisioMacroUtil.ToVisioId(doc, threadId);

            try
            {
                Shape marker = FindFirstCommentMarker(doc, threadId);

                if (marker != null)
                {
                    //now get connected shape.
                    if (marker.Connects.Count > 0) //( 'Comments marker can only have 1 regualr connection)
                    {
                        // Connects is 1-based, so [1] is the first connection; the glued shape's
                        // text gives the type and its Id property the id.
                        string connectedShapeType = marker.Connects[1].ToSheet.Text;
                        string connectedShapeId = CustomPropertiesManager.GetCustomProperyValue(marker.Connects[1].ToSheet, "Id");


                        // A connected shape with no text is treated as a picture: its id is cut at
                        // the first dot, so "logo.png" gives "logo:Picture".
                        if ("".Equals(connectedShapeType))
                        {
                            //Strip extension
                            if (connectedShapeId.Contains("."))
                            {
                                connectedShapeId = connectedShapeId.Substring(0, connectedShapeId.IndexOf("."));
                            }

                            connectedShapeType = "Picture";
                        }

                        return connectedShapeId + ":" + connectedShapeType;
                    }
                    else
                    {
                        // Markers come only from top-level page shapes, so an unconnected marker's
                        // parent is its page and the title becomes "Page:" plus the page name.
                        string sectionTitle = "Page:";
                        return sectionTitle + ((Page)marker.Parent).Name;
                    }

                }
                else
                {
                    return "";
                }
            }
            catch (Exception)
            {
                // Any failure while building the title gives the page an empty string instead of
                // an exception.
                return "";
            }
        }


        /// <summary>
        /// Walks the top-level shapes of each page in order, so shapes inside groups are never
        /// visited. Returns the first marker whose thread id property equals threadId exactly
        /// (case-sensitive), or null.
        /// </summary>
        public static Shape FindFirstCommentMarker(Document document, string threadId)
        {
            foreach (Page page in document.Pages)
            {
                foreach (Shape shape in page.Shapes)
                {
                    if (VisioCommentManager.Instance.IsCommentMarkerShape(shape))
                    {
                        string id = CustomPropertiesManager.GetCustomProperyValue(shape, GARLATORCommentMarkerCustomProperties.THREAD_ID);

                        if (id.Equals(threadId))
                        {
                            return shape;
                        }
                    }
                }
            }

            return null;
        }

    }
}
