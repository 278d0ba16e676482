/*
 * Declares the attribute editor action as a partial class with no members here, plus a COM-visible
 * element that carries only a string Id.
 */
using ZenvoNia.Actions;
using ZenvoNia.Interfaces;
using ZenvoNia.Models;
using ZenvoNia.Utils;
using ZenvoNia.Utils.DynamicJson;
using EvsaNor.Services;
using EvsaNor.Utility;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;
using VisioExtensions;
using VisioExtensions.Extensions;
using Microsoft.Office.Interop.Visio.Helpers;
using ZenvoNia.WebBrowser;
using ZenvoNia.RestService;

namespace EvsaNor.Actions
{
    partial class AttributeEditorAction : AbstractClientAction, AttributeEditor
    {
    }

    /// <summary>
    /// ComVisible exposes this type and its public Id to COM callers. Id stores any value as given,
    /// including null, without validation.
    /// </summary>
    [ComVisible(true)]
    public class BpmnElement
    {
        private string _id;
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
