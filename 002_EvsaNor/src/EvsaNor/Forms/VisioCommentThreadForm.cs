/*
 * Hosts the comment thread editor as one shared form whose JavaScriptCallable methods are called
 * by the embedded HTML page. Initialize must run before Instance is read. ShowForm opens the page,
 * which calls CommentInitCommentCallback to fetch the document's comment XML plus the Id and
 * BpmElement the caller set. The page later reports size changes, saves, deletions and thread
 * promotions back to the form. Those callbacks write thread ids into the executing shape's
 * ConfigId cell, redraw markers for the captured document and reload any open comments window.
 */
using System;
using System.Drawing;
using System.Reflection;
using App;
using App.Text;
using ZenvoNia.API;
using ZenvoNia.Forms;
using ZenvoNia.Models;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;
using EvsaNor.Utils;

namespace EvsaNor.Forms
{
    [Obfuscation(Exclude = true)]
    [ComVisible(true)]
    public class VisioCommentThreadForm : AbstractCommentThreadForm
    {
        /// <summary>
        /// Captured by CommentInitCommentCallback and reused by later callbacks, so they act on the
        /// document that was active when the page initialized.
        /// </summary>
        private Document _document;
        private string _xml;
        private UserInfo _userInfo;
        private bool _showAll;
        private static VisioCommentThreadForm _instance;

        private VisioCommentThreadForm() { }

        public static void Initialize(CommonGARLATORServiceClient client)
        {
            // Repeated calls keep the first instance and its client; ShowForm replaces the client
            // on every show.
            if (_instance == null)
            {
                _instance = new VisioCommentThreadForm();
                _instance.Client = client;
            }
        }

        [JavaScriptCallable]
        public string CommentInitCommentCallback()
        {
            Configuration.Instance.Trace("VisioCommentThreadForm.CommentInitCommentCallback");
            _userInfo = Client.UserInfo;
            _document = AddinHost.Instance.GetApplication().ActiveDocument;
            _xml = AddinHost.Instance.CreateCommentXml(_document).OuterXml;
            // The page receives a JSON object with xml, id and bpmElement keys; Id and BpmElement
            // hold whatever the caller set before ShowForm.
            var obj = new JObject { { "xml", _xml }, { "id", Id }, { "bpmElement", BpmElement } };
            return obj.ToString();
        }

        [JavaScriptCallable]
        public void AdjustHeight(string heightStr)
        {
            try
            {
                // A non-numeric string makes Convert.ToInt32 throw, which the outer catch reports
                // without resizing the form.
                var height = Convert.ToInt32(heightStr);
                Configuration.Instance.Trace("\tSetting height to: " + height + ". Max height is: " + this.MaximumSize.Height);
                if (height > MaximumSize.Height)
                {
                    HideScrollbars = false;
                }
                //35 is the height of the form header and 30 is a padding for the comment box
                Height = height + 35 + 30;
                Configuration.Instance.Trace("\tBrowser height is. " + browser.Height);
                // Anchors the form above the click point: for a reported height of 200, Height
                // becomes 265 and the top edge sits at y - 265, so the bottom edge lands on y.
                Location = new Point(x, y - Height);
                //this exception happens occasionally, because you can't call Invalidate before a window/control has loaded
                try
                {
                    Invalidate(Region);
                }
                catch (Exception)
                {
                }
                Update();
                browser.Focus();
                Visible = true;
            }
            catch (Exception e)
            {
                GARLATORMessageBox.Show(e, false);
            }
        }

        [JavaScriptCallable]
        public void CommentSave(string xml, string newThreadId)
        {
            try
            {
                Configuration.Instance.Trace("VisioCommentThreadForm.CommentSave: " + newThreadId);
                Save(xml, newThreadId);
                _xml = xml;
                // Becomes true only when the shape's ConfigId is rewritten below, and is passed on
                // to UpdateCommentMarkerAndConnectors.
                var needsCacheClear = false;
                // The ConfigId is rewritten only when a new thread id came back, the cell exists
                // and its string result equals the StringTable value; the && order keeps the cell
                // from being read when it is absent.
                if (newThreadId != null && AddinHost.Instance.GetExecutingShape().Ext_IfCellExist("Prop.Peldabex.ConfigId") &&
                    StringTable.GetString9().Equals(AddinHost.Instance.GetExecutingShape().CellsU["Prop.Peldabex.ConfigId"].ResultStr[0]))
                {
                    needsCacheClear = true;
                    // The new id is wrapped on both sides in the same StringTable value before
                    // being written as the formula, and Id follows it so later saves refer to the
                    // new thread.
                    AddinHost.Instance.GetExecutingShape().Ext_GetCell("Prop.Peldabex.ConfigId").FormulaU = StringTable.GetString87() + newThreadId + StringTable.GetString87();
                    _instance.Id = newThreadId;
                }
                //If the document is null, we know it was created from the Visio Addin. In that scenario, we do not have to
                //draw any comment markers, because the new comment window was only launched from clicking in the band
                if (_document != null)
                {
                    AddinHost.Instance.UpdateCommentMarkerAndConnectors(_document, xml, newThreadId, needsCacheClear);
                }
            }
            catch (Exception e)
            {
                GARLATORMessageBox.Show(e, false);
            }
            // Runs even when the save failed, because it sits outside the try.
            ReloadCommentsWindow();
        }

        [JavaScriptCallable]
        public string CommentGetUserDisplayName()
        {
            Configuration.Instance.Trace("VisioCommentThreadForm.CommentGetUserDisplayName:");
            return _userInfo?.DisplayName;
        }

        [JavaScriptCallable]
        public string CommentGetUserEmail()
        {
            Configuration.Instance.Trace("VisioCommentThreadForm.CommentGetUserEmail:");
            return _userInfo?.Email;
        }

        [JavaScriptCallable]
        public string CommentGetUserImageURL()
        {
            Configuration.Instance.Trace("VisioCommentThreadForm.CommentGetUserImageURL:");
            return _userInfo?.ImageUrl;
        }

        [JavaScriptCallable]
        public void CommentDeleteThread(string xml, string threadId)
        {
            Configuration.Instance.Trace("VisioCommentThreadForm.CommentDeleteThread");

            AddinHost.Instance.UpdateCommentMarkerAndConnectors(_document, xml, threadId);
            ReloadCommentsWindow();
        }

        [JavaScriptCallable]
        public void ShowAll()
        {
            Configuration.Instance.Trace("VisioCommentThreadForm.ShowAll");
            // The page reads this flag back through GetShowAll after RefreshForm reloads it;
            // ShowForm resets it to false.
            _showAll = true;
            _instance.HideScrollbars = false;
            _instance.RefreshForm();
        }

        [JavaScriptCallable]
        public void CommentThreadEntryPromoted(string oldThreadId, string newThreadId)
        {
            Configuration.Instance.Trace("VisioCommentThreadForm.CommentThreadEntryPromoted");
            // Writes the promoted thread id into the executing shape's ConfigId formula with no
            // existence or value check, unlike CommentSave.
            AddinHost.Instance.GetExecutingShape().Ext_GetCell("Prop.Peldabex.ConfigId").FormulaU = StringTable.GetString87() + newThreadId + StringTable.GetString87();
            _instance.Id = newThreadId;
        }

        public static VisioCommentThreadForm Instance
        {
            get
            {
                if (_instance == null)
                {
                    throw new Exception("Could not retrieve the instance. Make sure to initialize first.");
                }
                return _instance;
            }
        }

        public void HideForm()
        {
            //Hide the underlying form (aka: this)
            if (_instance.Visible)
            {
                _instance.Hide();
                _instance.Visible = false;
            }
        }

        public void RefreshForm()
        {
            // Go and Refresh run only while the form is shown, so ShowAll on a hidden form just
            // sets the flag.
            if (_instance.Visible)
            {
                _instance.Go();
                _instance.Refresh();
            }
        }

        public void ShowForm(System.Windows.Forms.IWin32Window parent, string url, CommonGARLATORServiceClient client, int x, int y)
        {
            _instance.Client = client;
            //We don't have a comment thread ID yet, so don't set it
            Configuration.Instance.Trace("VisioCommentThreadForm.ShowForm x=" + x + ", y=" + y);
            _showAll = false;
            _instance.ShowForm(parent, url, x, y);
        }

        [JavaScriptCallable]
        public void LoadedCommentCallback(string newThreadId)
        {
            Configuration.Instance.Trace("CommentLoadedCallback: " + newThreadId);
        }

        [JavaScriptCallable]
        public bool GetShowAll()
        {
            return _showAll;
        }

        private void ReloadCommentsWindow()
        {
            // Nothing happens when no comments window is open for the captured document; an
            // existing one is fetched and its browser reloaded.
            if (CommentsWindow.HasCommentsWindow(_document))
            {
                var window = CommentsWindow.GetOrCreateCommentsWindow(null, _document);
                window.ReloadBrowser();
            }
        }
    }
}
