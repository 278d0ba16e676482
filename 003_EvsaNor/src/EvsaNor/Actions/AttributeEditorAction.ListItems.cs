/*
 * Builds the list of items of one kind for the attribute editor as a JSON array and records each
 * item in _usedObjects by its id. Attribute lists, and any other named kind, come from the JSON in
 * the document properties. Events are gathered from the parameters of plugin shapes on every page,
 * and submit targets are built from shapes of three masters. Every branch needs DocumentProperties
 * and its Value to be present; otherwise the list is empty.
 */
using System.Collections.Generic;
using ZenvoNia.Actions;
using ZenvoNia.Interfaces;
using ZenvoNia.Models;
using ZenvoNia.Utils;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvsaNor.Actions
{
    using Configuration = ZenvoNia.Models.Configuration;

    partial class AttributeEditorAction : AbstractClientAction, AttributeEditor
    {

        public string listItems(string type, string containerId)
        {

            List<JObject> r = new List<JObject>();

            // Without document properties nothing is listed, even for events and submit targets,
            // which are read from the pages rather than from the properties.
            if (DocumentProperties != null)
            {
                if (DocumentProperties.Value != null)
                {
                    if (type == Constant.attribute)
                    {
                        if (DocumentProperties.Value[Constant.attributes] != null)
                        {
                            // The attributes property holds JSON whose elements each carry an
                            // attribute field holding JSON of its own; both levels are parsed and
                            // flattened into one list.
                            foreach (var element in DynamicJson.Parse(DocumentProperties.Value[Constant.attributes]))
                            {
                                foreach (var att in DynamicJson.Parse(element.attribute))
                                {
                                    r.Add(att);
                                }

                            }
                        }
                    }
                    else if (type == Constant.event_)
                    {
                        // Events are searched across every page of the shape's document, not only
                        // the current page.
                        foreach (Page page in _shape.Document.Pages)
                        {
                            foreach (Shape shapeDef in page.Shapes)
                            {
                                string eventType = VisioMacroUtil.GetEventType(shapeDef);
                                if (eventType == Constant.plugin)
                                {
                                    dynamic jsonObject = shapeDef.Ext_GetJsonShape();
                                    foreach (var att in DynamicJson.Parse(jsonObject.Value.Parameters))
                                    {
                                        if (att.type == Constant.event_)
                                        {
                                            // prepareEvent gives a parameter without an id an
                                            // "event_" id built from a new Guid, so the lookup
                                            // below and the registration at the end have a key.
                                            prepareEvent(att);

                                            // An event already known by its id is replaced by the
                                            // stored object, so edits made earlier in the editor
                                            // take precedence over the parameter read from the
                                            // shape.
                                            if (_usedObjects.ContainsKey(att.id.ToString()))
                                            {
                                                r.Add(_usedObjects[att.id.ToString()]);
                                            }
                                            else
                                            {
                                                r.Add(att);
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (type == Constant.submit)
                    {
                        foreach (Page page in _shape.Document.Pages)
                        {
                            foreach (Shape shape in page.Shapes)
                            {
                                string shapeId;

                                // Only node and swim lane components (listed as business entities)
                                // and loop containers (listed as for-each) qualify; shapes of any
                                // other master are skipped.
                                switch (shape.Ext_GetMasterName())
                                {
                                    case Constant.NODE_COMPONENT_NAME: shapeId = Constant.SHAPE_BUSINESS_ENTITY; break;
                                    case Constant.swimLaneComponent: shapeId = Constant.SHAPE_BUSINESS_ENTITY; break;
                                    case Constant.LOOP_CONTAINER_NAME: shapeId = Constant.SHAPE_FOR_EACH; break;
                                    default: continue;
                                }
                                // shapeId is set by every case that is not skipped, so in effect
                                // only the Master check filters here.
                                if (shape.Master != null && shapeId != null)
                                {
                                    var itm = new JObject();
                                    // Each submit item takes its id from the shape's NameU cell,
                                    // its text from the shape text, and its name from the kind
                                    // chosen above.
                                    itm[Constant.id] = shape.Ext_GetCellValue(Constant.NAME_U);
                                    itm[Constant.text] = shape.Text;
                                    itm[Constant.name] = shapeId;
                                    r.Add(itm);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other type is taken as the name of a document property holding JSON,
                        // whose elements are listed as they are.
                        if (DocumentProperties.Value[type] != null)
                        {
                            foreach (var element in DynamicJson.Parse(DocumentProperties.Value[type]))
                            {
                                r.Add(element);
                            }
                        }
                    }
                }
            }

            // Every item needs an id, and one without an id throws here. A later item with the
            // same id overwrites the earlier one in _usedObjects, but both stay in the returned
            // list.
            r.ForEach(item => _usedObjects[item[Constant.id].ToString()] = item);

            // containerId is used only in this trace line.
            Configuration.Instance.Trace(Constant.listItems + type + Constant.inContainerId + containerId + Constant.returnValue + r);
            return JsonConvert.SerializeObject(r);
        }
    }
}
