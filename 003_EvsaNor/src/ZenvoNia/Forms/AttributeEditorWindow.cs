/*
 * The attribute editor: the service's page that edits one attribute of a diagram element, in a
 * dialog. The page reads and changes the element through the window's [JavaScriptCallable]
 * members, which hand on to the AttributeEditor of the element's shape; closing the window tells
 * the editor (AttributeFormClosed).
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZenvoNia.API;
using ZenvoNia.Interfaces;
using ZenvoNia.Models;

namespace ZenvoNia.Forms
{
    using Configuration = ZenvoNia.Models.Configuration;

    [ComVisible(true)]
    public class AttributeEditorWindow : InlineCefBrowser
    {
        /// <summary>
        /// Appended after the connected URL's trailing slashes are trimmed, so exactly one slash
        /// joins them: a base ending in "x/" or "x" both give "x/attributeEditor".
        /// </summary>
        private const string PagePath = "/attributeEditor";

        /// <summary>
        /// The editor that every page call is handed to; the window never creates or replaces it,
        /// and only hooks its AttributeFormClosed to the window's FormClosed.
        /// </summary>
        private readonly AttributeEditor _editor;

        /// <summary>
        /// Makes the dialog that edits <paramref name="attributeName"/> of the element
        /// <paramref name="elementId"/> (in <paramref name="containerId"/>) through
        /// <paramref name="editor"/>; <paramref name="elementDescription"/> is its title.
        /// </summary>
        public AttributeEditorWindow(CommonGARLATORServiceClient client, string elementId, string containerId, string attributeName, AttributeEditor editor, string elementDescription)
            : base(client.Product, GetPageUrl(elementId, containerId, attributeName), false)
        {
            _editor = editor;
            Text = elementDescription;
            Width = 800;
            Height = 600;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // The base constructor gets go=false, so the page is loaded only by the Go() below,
            // after the scripting object and the close handler are in place; loading earlier could
            // let the page call in before ObjectForScripting is set.
            browser.ObjectForScripting = this;
            // FormClosed fires however the window closes, so the editor hears of every close,
            // including a cancelled one.
            FormClosed += editor.AttributeFormClosed;
            Go();
        }

        private static string GetPageUrl(string elementId, string containerId, string attributeName)
        {
            // Each value goes through Uri.EscapeDataString so spaces, '&' or '?' in an id cannot
            // split the query, e.g. attribute "a b" becomes "a%20b"; a null id makes
            // EscapeDataString throw ArgumentNullException.
            return Configuration.Instance.GetConnectedURL().TrimEnd('/') + PagePath
                + "?element=" + Uri.EscapeDataString(elementId)
                + "&container=" + Uri.EscapeDataString(containerId)
                + "&attribute=" + Uri.EscapeDataString(attributeName);
        }

        /// <summary>
        /// Like every member below, hands its arguments to the editor unchanged and returns the
        /// editor's result as is; the window adds no checks of its own.
        /// </summary>
        [JavaScriptCallable]
        public string getProperty(string bpmnElement, string propertyName)
        {
            return _editor.getProperty(bpmnElement, propertyName);
        }

        [JavaScriptCallable]
        public string setProperty(string bpmnElement, string propertyName, string value)
        {
            return _editor.setProperty(bpmnElement, propertyName, value);
        }

        [JavaScriptCallable]
        public string getChildren(string bpmnElement, string childName, string nameSpace)
        {
            return _editor.getChildren(bpmnElement, childName, nameSpace);
        }

        /// <summary>
        /// The only member that returns a number rather than a string; namespace_ has its
        /// underscore because namespace is a C# keyword.
        /// </summary>
        [JavaScriptCallable]
        public int childrenCount(string bpmnElement, string childName, string namespace_)
        {
            return _editor.childrenCount(bpmnElement, childName, namespace_);
        }

        [JavaScriptCallable]
        public string createChild(string bpmnElement, string childName, string properties, string namespace_)
        {
            return _editor.createChild(bpmnElement, childName, properties, namespace_);
        }

        [JavaScriptCallable]
        public string removeChild(string bpmnElement, string childName)
        {
            return _editor.removeChild(bpmnElement, childName);
        }

        [JavaScriptCallable]
        public string listItems(string type, string containerId)
        {
            return _editor.listItems(type, containerId);
        }

        [JavaScriptCallable]
        public string createItem(string type, string name, string containerId, string model)
        {
            return _editor.createItem(type, name, containerId, model);
        }

        [JavaScriptCallable]
        public string isUseByWhat(string type, string name, string containerId)
        {
            return _editor.isUseByWhat(type, name, containerId);
        }

        /// <summary>
        /// Takes no element or container, unlike the other calls; the result depends on the editor
        /// alone.
        /// </summary>
        [JavaScriptCallable]
        public string getFrameworksAtt()
        {
            return _editor.getFrameworksAtt();
        }
    }
}
