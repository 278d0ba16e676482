/*
 * Hosts a comments web page in an embedded browser and exposes itself to that page's script, so
 * JavaScript can read and change comment data in the active Visio document. The user's info is
 * fetched once when the control is built and served back through the name, email and image
 * getters. Saving, deleting, initial loading, promoting thread ids, titling threads and revealing
 * a thread's marker each go through the active document. FindFirstCommentMarker maps a thread id
 * to a marker shape for the last three of these.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using App;
using App.Text;
using ZenvoNia;
using ZenvoNia.Forms;
using ZenvoNia.Models;
using ZenvoNia.Comments;
using EvsaNor.API;
using EvsaNor.Utils;
using EvsaNor.Fonts;
using EvsaNor.CustomProperties;
using HTMLControl.Classes;
using Microsoft.Office.Interop.Visio;
using ZenvoNia.Models;

namespace EvsaNor.Forms {    
    [Obfuscation(Exclude = true)]
    [ComVisible(true)]
    public class CommentsWindowWrapper : InlineCefBrowser {

        /// <summary>
        /// Fetched once in the constructor and replaceable through UserInfo; the three user getters
        /// return null while it is null.
        /// </summary>
        private UserInfo userInfo;

        public UserInfo UserInfo { get { return userInfo; } set { userInfo = value; } }

        public CommentsWindowWrapper(string url)
        {
            userInfo = VisioGarlatorServiceClient.Instance.GetUserInfo();
            // Assigned before SetUrl and Go, so the script object is in place when the page first
            // loads.
            browser.ObjectForScripting = this;
            SetUrl(url,false);
            Go();
        }

        [JavaScriptCallable]
        public void CommentsSave(string xml) {
            var document = AddinHost.VisioCopyLibAppAddIn.Application.ActiveDocument;
            // Both save and delete use the same insertion routine; saving passes no thread id and
            // an explicit true flag, while deleting passes the thread id and leaves the flag at
            // its default.
            AddinHost.VisioCopyLibAppAddIn.InsertCommentsInVisio(document, xml, null,true);
        }

        [JavaScriptCallable]
        public void CommentsDeleteThread(string xml, string threadId) {
            var document = AddinHost.VisioCopyLibAppAddIn.Application.ActiveDocument;
            AddinHost.VisioCopyLibAppAddIn.InsertCommentsInVisio(document, xml, threadId);
                        
        }

        [JavaScriptCallable]
        public void RevealTarget(string threadId) {
            
            // Clears the selection first, so afterwards only the marker is selected, or nothing at
            // all if no marker matches the thread id.
            AddinHost.VisioCopyLibAppAddIn.Application.ActiveWindow.DeselectAll();
            var document = AddinHost.VisioCopyLibAppAddIn.Application.ActiveDocument;
            Shape marker = FindFirstCommentMarker(document, threadId);
            if (marker != null) {
                dynamic window = AddinHost.VisioCopyLibAppAddIn.Application.ActiveWindow;
                // Switches the window to the marker's own page before scrolling, because the
                // marker may sit on a page other than the one being shown.
                window.Page = (Page)marker.Parent;
                // X and Y are read in inches, the unit ScrollViewTo is given here.
                double x = marker.Ext_GetCell(WellKnownCells.X)[VisUnitCodes.visInches];
                double y = marker.Ext_GetCell(WellKnownCells.Y)[VisUnitCodes.visInches];
                AddinHost.VisioCopyLibAppAddIn.Application.ActiveWindow.ScrollViewTo(x, y);
                AddinHost.VisioCopyLibAppAddIn.Application.ActiveWindow.Select(marker, (short)VisSelectionTypes.visSelect);
            }
            
        }

        [JavaScriptCallable]
        public string CommentsGetUserDisplayName() {
            if (userInfo == null) {
                return null;
            }
            return userInfo.DisplayName;
        }

        [JavaScriptCallable]
        public string CommentsGetUserEmail() {
            if(userInfo == null) {
               return null; 
            }
            return userInfo.Email;
        }

        [JavaScriptCallable]
        public string CommentsGetUserImageURL() {
            if(userInfo == null) {
                return null;
            }
            return userInfo.ImageUrl;
        }

        [JavaScriptCallable]
        public string CommentsInitCommentCallback() {
            var document = AddinHost.VisioCopyLibAppAddIn.Application.ActiveDocument;
            // The whole global comment element is serialized with OuterXml and handed to the page
            // as one string.
            string initialGlobalXml = AddinHost.VisioCopyLibAppAddIn.GetGlobalCommentXML(document).OuterXml;
            return initialGlobalXml;
        }

        [JavaScriptCallable]
        public void CommentsThreadEntryPromoted(string oldThreadId, string newThreadId) {
            VisioCommentThreadForm.Instance.HideForm();
            var marker = FindFirstCommentMarker(VisioGarlatorServiceClient.Instance.VisioApplication.ActiveDocument, oldThreadId);
            if(marker != null) {
                string delimiter = StringTable.GetString87();
                // A null new id becomes an empty string, so the cell gets just a pair of
                // delimiters.
                string formulaValue = newThreadId ?? string.Empty;
                if (!string.IsNullOrEmpty(delimiter)) {
                    // Doubles each delimiter inside the id before wrapping it: with delimiter D,
                    // the id aDb becomes DaDDbD in the formula. If the delimiter is empty, the id
                    // is written unescaped.
                    formulaValue = formulaValue.Replace(delimiter, delimiter + delimiter);
                }
                marker.Ext_GetCell(StringTable.ReferThreadIdCell()).FormulaU = delimiter + formulaValue + delimiter;
            }
        }

        [JavaScriptCallable]
        public string GetTitleFor(string threadId) {
            var document = AddinHost.VisioCopyLibAppAddIn.Application.ActiveDocument;
            var visioId = VisioMacroUtil.ToVisioId(document, threadId);
            try {
                Shape marker = FindFirstCommentMarker(document, threadId);
                if (marker != null) {
                    // Visio's Connects collection is 1-based, so index 1 is the marker's first
                    // connection, and ToSheet is the shape at its other end.
                    if (marker.Connects.Count > 0) {
                        string pageName = marker.Connects[1].ToSheet.Text;
                        string shapeId = CustomPropertiesManager.GetCustomProperyValue(marker.Connects[1].ToSheet, StringTable.ShapeIdPropertyName());
                        if (StringTable.GetString9().Equals(pageName)) {
                            // Keeps only the part of the shape id before the first separator, so
                            // A, then the separator, then B gives A.
                            if (shapeId.Contains(StringTable.GetString74())) {
                                shapeId = shapeId.Substring(0, shapeId.IndexOf(StringTable.GetString74()));
                            }
                            pageName = StringTable.PageTitle();
                        }
                        return shapeId + StringTable.GetString118() + pageName;
                    } else {
                        // A marker with no connections is titled from the name of the page it lies
                        // on.
                        return StringTable.ShowCommentsPage() + ((Page)marker.Parent).Name;
                    }
                } else {
                    return StringTable.GetString9();
                }
                
            } catch (Exception) {
                // Any failure while building the title yields the same fallback string as a
                // missing marker.
                return StringTable.GetString9();
            }
        }

       

        /// <summary>
        /// Walks pages in document order and each page's shapes in order, returning the first
        /// comment marker whose thread id property matches exactly (ordinal, case-sensitive), or
        /// null if none matches.
        /// </summary>
        public static Shape FindFirstCommentMarker(Microsoft.Office.Interop.Visio.Document document, string threadId) {
            foreach (Page page in document.Pages) {
                foreach (Shape shape in page.Shapes) {
                    if (AddinHost.VisioCopyLibAppAddIn.IsCommentMarker(shape)) {
                        string idOnPage = CustomPropertiesManager.GetCustomProperyValue(shape, StringTable.ThreadIdPropertyName());
                        if (idOnPage.Equals(threadId)) {
                            return shape;
                        }
                    }
                }
            }
            return null;
        }
    }
}
