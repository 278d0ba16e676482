/*
 * Builds the Newtonsoft JSON objects, used through dynamic, that describe a diagram and its pages,
 * shapes, flows, events and loop settings, and repairs the event definitions stored on Visio event
 * shapes. Private builders stack up: GetNewBase supplies stencil and properties, GetNewBaseShape
 * adds a single label with bounds, and GetNewShape or GetNewFlow add the node or edge parts. Every
 * generated id is an underscore plus a new GUID, so repeated calls never share ids.
 * ValidateAndUpdateJsonShape reads a shape's stored JSON, checks it against the event type
 * reported by VisioMacroUtil, and writes it back only when it had to change it.
 */
using EvsaNor.Utils;
using System;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;

namespace EvsaNor.Models
{
    public static class DynamicJsonDiagram
    {
        [System.Reflection.Obfuscation(Exclude = true)]
        public static dynamic GetNewDataObject(string name)
        {
            // The data object starts as a semantic child, so it already has id and semanticType
            // before its name is set.
            dynamic dataObject = DynamicJsonDiagram.GetNewSemanticChild("dataObject");
            dataObject.name = name;
            return dataObject;
        }

        public static dynamic GetNewSemanticChild(string semanticType, string namespace_ = null)
        {
            dynamic semantic = new JObject();
            // Each call yields a distinct id: an underscore followed by the GUID's default
            // 36-character hyphenated form.
            semantic.id = "_" + Guid.NewGuid().ToString();
            semantic.semanticType = semanticType;
            // A null or empty namespace leaves both keys absent instead of writing an empty value.
            if (!string.IsNullOrEmpty(namespace_))
            {
                semantic.xmlns = namespace_;
                // The indexer is needed because namespace is a C# keyword and cannot be written as
                // a dynamic member name.
                semantic["namespace"] = namespace_;
            }

            return semantic;
        }

        public static dynamic GetNewJsonDiagram()
        {
            dynamic jsonDiagram = new JObject();
            jsonDiagram.Shape = new JObject();
            jsonDiagram.Shape.id = "_" + Guid.NewGuid().ToString();
            jsonDiagram.extendedProperties = new JObject();
            jsonDiagram.properties = new JObject();
            // The target namespace ends in its own fresh GUID, unrelated to the Shape id generated
            // just above.
            jsonDiagram.properties.targetNamespace = "http://www.peldabex.com/definitions/_" + Guid.NewGuid().ToString();
            return jsonDiagram;
        }

        #region "diagram elements"
        public static dynamic GetNewPage()
        {
            dynamic page = DynamicJsonDiagram.GetNewBase();
            page.extendedProperties = new JObject();
            page.resourceId = "_" + Guid.NewGuid().ToString();
            return page;
        }

        public static dynamic GetNewShape()
        {
            // GetNewBase has already created properties, so eventDefinitions can be assigned on it
            // directly.
            dynamic shape = DynamicJsonDiagram.GetNewBaseShape();
            shape.incoming = new JArray();
            shape.outgoing = new JArray();
            shape.childShapes = new JArray();
            shape.properties.eventDefinitions = new JArray();
            shape.Shape = new JObject();
            shape.Shape.id = "_" + Guid.NewGuid().ToString();
            return shape;
        }

        public static dynamic GetNewFlow()
        {
            dynamic flow = DynamicJsonDiagram.GetNewBaseShape();
            // Flows get an Edge object with its own id, with none of the incoming, outgoing or
            // child arrays that nodes carry.
            flow.Edge = new JObject();
            flow.Edge.id = "_" + Guid.NewGuid().ToString();
            return flow;
        }

        public static dynamic GetNewStandardLoopCharacteristics()
        {
            dynamic standardLoopCharacteristics = new JObject();
            standardLoopCharacteristics.semanticType = "standardLoopCharacteristics";
            // The flag is stored as the string "false", not a JSON boolean; the multi-instance
            // builders below do the same for isSequential.
            standardLoopCharacteristics.testBefore = "false";
            return standardLoopCharacteristics;
        }
        public static dynamic GetNewSequentialMultiInstanceLoopCharacteristics()
        {
            dynamic standardLoopCharacteristics = new JObject();
            standardLoopCharacteristics.semanticType = "multiInstanceLoopCharacteristics";
            standardLoopCharacteristics.isSequential = "true";
            return standardLoopCharacteristics;
        }
        public static dynamic GetNewParallelMultiInstanceLoopCharacteristics()
        {
            dynamic standardLoopCharacteristics = new JObject();
            standardLoopCharacteristics.semanticType = "multiInstanceLoopCharacteristics";
            standardLoopCharacteristics.isSequential = "false";
            return standardLoopCharacteristics;
        }

        private static dynamic GetNewBaseShape()
        {
            dynamic baseShape = DynamicJsonDiagram.GetNewBase();
            baseShape.labels = new JArray();
            // labels[0] only exists after this Add, so its bounds can be set on the next line.
            baseShape.labels.Add(new JObject());
            baseShape.labels[0].bounds = new JObject();
            return baseShape;
        }

        private static dynamic GetNewBase()
        {
            dynamic def = new JObject();
            def.stencil = new JObject();
            def.properties = new JObject();
            return def;
        }

        internal static dynamic GetNewEvent(string semantic)
        {
            dynamic eventShape = DynamicJsonDiagram.GetNewShape();
            // Replaces the empty array GetNewShape already made, so the event starts with no
            // definitions.
            eventShape.properties.eventDefinitions = new JArray();

            // Both multiple kinds get two definitions, message then signal; any other value, even
            // null or empty, becomes one child with that exact semanticType.
            if (semantic == "multipleEventDefinition" || semantic == "parallelmultipleEventDefinition")
            {
                eventShape.properties.eventDefinitions.Add(DynamicJsonDiagram.GetNewSemanticChild("messageEventDefinition"));

                eventShape.properties.eventDefinitions.Add(DynamicJsonDiagram.GetNewSemanticChild("signalEventDefinition"));

            }
            else
            {
                eventShape.properties.eventDefinitions.Add(DynamicJsonDiagram.GetNewSemanticChild(semantic));
            }
            return eventShape;
        }
        internal static dynamic ValidateAndUpdateJsonShape(Microsoft.Office.Interop.Visio.Shape visioShape)
        {
            dynamic json = visioShape.Ext_deserializeProperties();

            // Shapes from any other master are returned unchanged and never written back.
            if (visioShape.Ext_GetMasterName() == "Start Event" || visioShape.Ext_GetMasterName() == "Intermediate Event" || visioShape.Ext_GetMasterName() == "End Event")
            {
                string eventType = VisioMacroUtil.GetEventType(visioShape);
                switch (eventType)
                {
                    // No event type means no definitions: they are set to null, and the shape is
                    // saved only if something was there.
                    case "":
                        if (json.properties["eventDefinitions"] != null)
                        {
                            json.properties["eventDefinitions"] = null;
                            visioShape.Ext_UpdateJsonShape((JObject)json);
                        }
                        break;
                    // Multiple kinds are left as they are, keeping whatever definitions they
                    // already hold.
                    case "Multiple":
                    case "ParallelMultiple":
                        break;
                    default:
                        // For eventType "Timer" the JSON must hold exactly one child whose
                        // semanticType is "timerEventDefinition"; a missing array, a second child
                        // or a different type causes the array to be rebuilt with a new id and
                        // saved.
                        if (json.properties.eventDefinitions == null || json.properties.eventDefinitions.Count != 1 || json.properties.eventDefinitions[0].semanticType != eventType.ToLower() + "EventDefinition")
                        {
                            json.properties.eventDefinitions = new JArray();
                            json.properties.eventDefinitions.Add(DynamicJsonDiagram.GetNewSemanticChild(eventType.ToLower() + "EventDefinition"));
                            visioShape.Ext_UpdateJsonShape((JObject)json);
                        }
                        break;
                }
            }
            return json;
        }
        #endregion
    }
}
