/*
 * Resolves child items of an element's semantic object for the attribute editor and returns them
 * as a JSON array. The element id in the bpmnElement JSON selects an object in _usedObjects. Each
 * route in childName is read from that object through GetOrSetProperty and filtered by path. The
 * hits are then registered back into _usedObjects under their "@path" value, so later lookups by
 * that key find them. The call also raises the attachment or semantic link flag when childName
 * names one of those properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNia;
using ZenvoNia.Actions;
using ZenvoNia.Handlers;
using ZenvoNia.Interfaces;
using ZenvoNia.Models;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Application = Microsoft.Office.Interop.Visio.Application;
using Shape = Microsoft.Office.Interop.Visio.Shape;

namespace EvsaNor.Actions
{
    using Configuration = ZenvoNia.Models.Configuration;

    internal partial class AttributeEditorAction : AbstractClientAction, AttributeEditor
    {
        public string getChildren(string bpmnElement, string childName, string nameSpace)
        {
            List<JObject> children = new List<JObject>();
            // The element JSON only needs an Id, and that Id must be a key of _usedObjects, or the
            // indexers below throw KeyNotFoundException.
            BpmnElement element = JsonConvert.DeserializeObject<BpmnElement>(bpmnElement);
            JArray childRoutes = new JArray();
            try
            {
                // childName may be a JSON array of routes. Any text that does not parse as an
                // array, such as a plain route like "lanes.main", falls back to a one-item array
                // holding the text itself.
                childRoutes = JArray.Parse(childName);
            }
            catch (Exception ex)
            {
                childRoutes.Add(childName);
            }
            
            foreach (var childRoute in childRoutes)
            {
                // Routes mentioning parentAttribute are matched against the items under a fixed
                // visio.data property, comparing each item's Path with the whole route text.
                if (childRoute.ToString().Contains("parentAttribute"))
                {
                    JToken attributeItems =
                        GetOrSetProperty(_usedObjects[element.Id], "visio.data." + eb(-1275750117) + ".");
                    // Each item there is cast to JObject, so a value that is not a JObject throws
                    // InvalidCastException.
                    foreach (JObject jObject in attributeItems)
                    {
                        if (((dynamic)jObject).Path == childRoute.ToString())
                        {
                            children.Add(jObject);
                        }
                    }
                }
                else
                {
                    // Other routes split at the first dot: "lanes.main" gives parentName "lanes"
                    // and subChild "main", while "lanes" alone leaves subChild null, so every
                    // child of the parent is taken.
                    string parentName = childRoute.ToString().Contains('.')
                        ? childRoute.ToString().Substring(0, childRoute.ToString().IndexOf('.'))
                        : childRoute.ToString();
                    string subChild = childRoute.ToString().Contains('.')
                        ? childRoute.ToString().Substring(childRoute.ToString().IndexOf('.') + 1,
                            childRoute.ToString().Length - childRoute.ToString().IndexOf('.') - 1)
                        : null;
                    dynamic parent = GetOrSetProperty(_usedObjects[element.Id], parentName);
                    if (parent != null)
                    {
                        // A single object parent is taken whole, or only when its Path equals
                        // subChild. Any other value, such as an array, is enumerated and filtered
                        // the same way item by item.
                        if (parent.GetType() == typeof(JObject))
                        {
                            if (subChild == null)
                            {
                                children.Add(parent);
                            }
                            else
                            {
                                if (parent.Path == subChild)
                                {
                                    children.Add(parent);
                                }
                            }
                        }
                        else
                        {
                            foreach (dynamic subParent in parent)
                            {
                                if (subChild == null)
                                {
                                    children.Add(subParent);
                                }
                                else
                                {
                                    if (subParent.Path == subChild)
                                    {
                                        children.Add(subParent);
                                    }
                                }
                            }
                        }
                    }
                }
               
            }
            //Filter deleted subitems

            children.RemoveAll(r => r.ToString() == "{\r\n  \"deleted\": true\r\n}");

            // The removal just above matches the indented JSON text exactly, so only an object
            // whose sole property is "deleted": true goes. Each remaining child gets an id through
            // CheckId and is stored, or replaces the stored one, in _usedObjects under its "@path"
            // value.
            foreach (JObject child in children)
            {
                CheckId(child);
                // A child without an "@path" property throws here, since ToString is called on a
                // null token.
                var str = child["@path"].ToString();
                if (_usedObjects.ContainsKey(str))
                {
                   _usedObjects[str] = child;
                }
                else
                {
                   _usedObjects.Add(str, child);
                }
            }

            Configuration.Instance.Trace("getChildren with element" + bpmnElement + "," + childName + "," + nameSpace);
            // Only a childName exactly equal to the attachment or semantic link property raises
            // its flag, and the flags are set but not cleared here.
            if (childName == SemanticLockUI.attachmentProp)
            {
                _isAttachmentAttribute = true;
            }
            else if (childName == SemanticLockUI.semanticLinkProp)
            {
                _isSemanticLinkAttribute = true;
            }

            // The result keeps the children in route order, with duplicates included when routes
            // overlap.
            return JsonConvert.SerializeObject(children);
        }
    }
}
