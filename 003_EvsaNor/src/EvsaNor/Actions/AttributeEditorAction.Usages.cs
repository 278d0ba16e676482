/*
 * Finds what uses an item of the given type by scanning every shape with a master on every page of
 * the document, and returns the matches as a JSON array. The type selects the paths compared with
 * each shape's JSON typeAttributeEditor, and an unknown type returns the No value at once. Shapes
 * that match no path can still be reported as data objects inside a data-object container, or
 * through children whose type references equal the id. Application systems also take matching
 * entries from the extended stencil setting.
 */
using System;
using System.Linq;
using ZenvoNia.Actions;
using Microsoft.Office.Interop.Visio;
using ZenvoNia.Utils;
using ZenvoNia.Interfaces;
using ZenvoNia.Managers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using EvsaNor.Utils;
using System.Web.Script.Serialization;


namespace EvsaNor.Actions
{
    partial class AttributeEditorAction : AbstractClientAction, AttributeEditor
    {
        public string isUseByWhat(string type, string id, string containerId)
        {
            string typePath;
            string[] paths;
            // Group checks the most paths, nine in all, including its own id and outgoing link
            // paths; GroupLink, DataObject, Cardinality, Description and CSA_CIM_GARLATOR share
            // the same four ToElement and UnresolvedElement paths.
            switch (type)
            {
                case "ApplicationSystem":
                    typePath = ModelTypes.AttributeEditors.ApplicationSystem;
                    paths = new[] { ModelTypes.AttributeEditors.ApplicationSystem };
                    break;
                case "Element":
                    typePath = ModelTypes.AttributeEditors.Element;
                    paths = new[] { ModelTypes.AttributeEditors.ElementId };
                    break;
                case "Group":
                    typePath = ModelTypes.AttributeEditors.Group;
                    paths = new[] { ModelTypes.AttributeEditors.GroupId, ModelTypes.AttributeEditors.GroupOutgoingLinks, ModelTypes.AttributeEditors.GroupOutgoingLinksId, ModelTypes.AttributeEditors.ToElement, ModelTypes.AttributeEditors.ToElementId, ModelTypes.AttributeEditors.OutgoingLinks, ModelTypes.AttributeEditors.OutgoingLinksId ,ModelTypes.AttributeEditors.UnresolvedElement, ModelTypes.AttributeEditors.UnresolvedElementId};
                    break;
                case "GroupLink":
                    typePath = ModelTypes.AttributeEditors.GroupLink;
                    paths = new[] {ModelTypes.AttributeEditors.ToElement, ModelTypes.AttributeEditors.ToElementId, ModelTypes.AttributeEditors.UnresolvedElement, ModelTypes.AttributeEditors.UnresolvedElementId };
                    break;
                case "DataObject":
                    typePath = ModelTypes.AttributeEditors.DataObject;
                    paths = new[] {ModelTypes.AttributeEditors.ToElement, ModelTypes.AttributeEditors.ToElementId, ModelTypes.AttributeEditors.UnresolvedElement, ModelTypes.AttributeEditors.UnresolvedElementId };
                    break;
                case "Cardinality":
                    typePath = ModelTypes.AttributeEditors.Cardinality;
                    paths = new[] {ModelTypes.AttributeEditors.ToElement, ModelTypes.AttributeEditors.ToElementId, ModelTypes.AttributeEditors.UnresolvedElement, ModelTypes.AttributeEditors.UnresolvedElementId };
                    break;
                case "Description":
                    typePath = ModelTypes.AttributeEditors.Description;
                    paths = new[] {ModelTypes.AttributeEditors.ToElement, ModelTypes.AttributeEditors.ToElementId, ModelTypes.AttributeEditors.UnresolvedElement, ModelTypes.AttributeEditors.UnresolvedElementId };
                    break;
                case "CSA_CIM_GARLATOR":
                    typePath = ModelTypes.AttributeEditors.PropertyContainer;
                    paths = new[] { ModelTypes.AttributeEditors.ToElement, ModelTypes.AttributeEditors.ToElementId, ModelTypes.AttributeEditors.UnresolvedElement, ModelTypes.AttributeEditors.UnresolvedElementId };
                    break;
                default:
                    // An unknown type skips the page scan entirely.
                    return ModelTypes.AttributeEditors.No;
            }

            var jsonArray = new JArray();

            foreach (Page page in _shape.Document.Pages)
            {

                foreach (Shape shape in page.Shapes)
                {
                    // Shapes without a master are never reported.
                    if (shape.Master == null)
                        continue;
                    // A shape matches when its typeAttributeEditor equals one of the paths and is
                    // neither null nor empty. The id parameter is not compared in this branch, so
                    // every shape of a matching kind is listed. The added value is that
                    // typeAttributeEditor, or the whole shape JSON when type equals the
                    // GroupOutgoingLinks path.
                    if (paths.ToList().Any(s => shape.Ext_GetJsonShape().typeAttributeEditor == s) && (shape.Ext_GetJsonShape().typeAttributeEditor != null && !shape.Ext_GetJsonShape().typeAttributeEditor.ToString().Equals(""))) {
                        dynamic jshape = shape.Ext_GetJsonShape().typeAttributeEditor;
                        
                        if (type == ModelTypes.AttributeEditors.GroupOutgoingLinks)
                        {
                            jshape = shape.Ext_GetJsonShape();
                        }

                        jsonArray.Add(jshape);
                        
                    }
                    else if (paths.ToList().Any(s => shape.Ext_GetJsonShape().typeAttributeEditor == s) && (type == ModelTypes.AttributeEditors.GroupLink && shape.Ext_GetJsonShape().ToString().Contains("linestyle")))
                    {
                        dynamic jshape = shape.Ext_GetJsonShape().ToString();
                        jsonArray.Add(jshape);
                    }
                    else if (shape.Ext_GetJsonShape().ToString().Contains("data-object") && paths.ToList().Contains(ModelTypes.AttributeEditors.ToElement) && shape.Ext_GetJsonShape().ToObject<JObject>().ContainsKey("parentContainer") && shape.Ext_GetJsonShape().parentContainer.ToObject<JObject>().ContainsKey("data-object"))
                    {
                        dynamic jshape = shape.Ext_GetJsonShape();
                        jsonArray.Add(jshape);
                    }
                    else
                    {
                        // Otherwise each entry of a children array is reported when either of its
                        // two GARLATOR type references, read through GetOrSetProperty, equals the
                        // id exactly.
                        if (shape.Ext_GetJsonShape().children is JArray)
                        {
                            foreach (var jshape in shape.Ext_GetJsonShape().children)
                            {
                                
                                if ((string)GetOrSetProperty(jshape, ModelTypes.AttributeEditors.ChildrenOf_typeCSA_CIM_GARLATOR) == id || (string)GetOrSetProperty(jshape, ModelTypes.AttributeEditors.ChildrenOf_typeGARLATOR) == id)
                                    jsonArray.Add(jshape);
                            }
                        }

                    }

                }


            }

            // Application systems also list those entries of the DisplayExtendedStencil setting, a
            // JSON array, whose typeAttributeEditor is the ApplicationSystem path; a null setting
            // adds nothing.
            if (type == ModelTypes.AttributeEditors.ApplicationSystem)
            {
                var des = APPDATAManager.settings.DisplayExtendedStencil;
                if (des != null) {
                    var items = JsonConvert.DeserializeObject<JArray>(APPDATAManager.settings.DisplayExtendedStencil);
                    foreach (var item in items)
                    {
                        if ((string)item["typeAttributeEditor"] == ModelTypes.AttributeEditors.ApplicationSystem)
                            jsonArray.Add(item);
                    }
                }
               
            }
            // The array can mix objects and plain strings, the strings coming from the linestyle
            // branch.
            return JsonConvert.SerializeObject(jsonArray);

        }
    }
}
