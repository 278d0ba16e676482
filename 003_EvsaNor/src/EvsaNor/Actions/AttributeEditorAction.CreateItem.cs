/*
 * Creates a named item of a given type with a fresh child_ GUID id, appends it to the document
 * property group's list for that type, and registers it in _usedObjects. The list is created on
 * first use and the document properties are written back at once; containerId and model only
 * appear in the trace.
 */
using System;
using System.Runtime.CompilerServices;
using App.Text;
using ZenvoNia.Actions;
using ZenvoNia.Interfaces;
using ZenvoNia.Models;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvsaNor.Actions
{
    using Configuration = ZenvoNia.Models.Configuration;

    internal partial class AttributeEditorAction : AbstractClientAction, AttributeEditor
    {
        /// <summary>
        /// Create a new item of the given type
        /// </summary>
        public string createItem(string type, string name, string containerId, string model)
        {
            var newItem = new JObject {["name"] = name, ["id"] = $"child_{Guid.NewGuid()}", ["type"] = type};
            if (GetDocumentPropertyGroup()[type] == null)
            {
                GetDocumentPropertyGroup()[type] = new JArray();
            }
            ((JArray)GetDocumentPropertyGroup()[type]).Add(newItem);
            UpdateDocumentProperties();
            var jsonItem = JsonConvert.SerializeObject(newItem);
            _usedObjects[newItem["id"].ToString()] = newItem;
            Configuration.Instance.Trace("Item created (type: " + type + ", name: " + name + ", containerId: " + containerId + ", model: " + model + ") with guid: " + jsonItem);
            return jsonItem;
        }

        private dynamic GetDocumentPropertyGroup()
        {
            // Reads one named member of DocumentProperties through a runtime-bound member lookup,
            // like a dynamic property access; each call looks it up again.
            var site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.ResultIndexed, StringDecoder.DecodedString213(), typeof(AttributeEditorAction), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, DocumentProperties);
        }
    }
}
