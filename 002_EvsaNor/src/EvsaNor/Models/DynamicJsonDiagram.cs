/*
 * Builds Newtonsoft JObject skeletons, used through dynamic, for BPMN diagram parts: diagrams,
 * pages, shapes, flows, semantic children and loop-characteristic objects. The builders are
 * layered. GetNewBaseObject supplies visioProperties and uiProperties, and GetNewDiagramElement
 * adds one event definition on top of that. GetNewShape, GetNewFlow and GetNewTypedShape then add
 * their own containers. Every generated id is a prefix plus a fresh Guid, so each call yields
 * distinct ids. SyncShapeFromVisio reads the JSON stored on a Visio shape and, for event masters,
 * corrects its semanticChildren to match the shape's event type, writing back only when something
 * changed.
 */
using System.Dynamic;
using System.Reflection;
using System.Runtime.InteropServices;
using App.Text;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvsaNor.Models
{
    [ComVisible(true)]
    public static class DynamicJsonDiagram
    {
        [Obfuscation(Exclude = true)]
        public static dynamic GetNewDataObject(string name)
        {
            // Starts from a data-object semantic child with no namespace, then overwrites its type
            // with the given name.
            dynamic json = GetNewSemanticChild(GARLATOR.BPMNStandardType.DataObject);
            json.type = name;
            return json;
        }
        public static dynamic GetNewSemanticChild(string semanticType, string namespace_ = null)
        {
            dynamic json = new JObject();
            // A new Guid per call means two children created in a row never share an id.
            json.id = GARLATOR.SemanticTagPrefix + System.Guid.NewGuid().ToString();
            json.semanticType = semanticType;
            // A null or empty namespace leaves both namespace properties absent rather than
            // setting them to an empty value.
            if (!string.IsNullOrEmpty(namespace_))
            {
                json.semanticNamespace = namespace_;
                // The indexer is needed because the property name comes from a constant, not a
                // fixed identifier.
                json[GARLATOR.IdNamespaceHeader] = namespace_;
            }
            return json;
        }
        public static dynamic GetNewJsonDiagram()
        {
            dynamic json_diagram = new JObject();
            // The semantic side and the UI side each get their own id with a different prefix, so
            // the two halves of one diagram stay distinguishable.
            json_diagram.semanticProperties = new JObject();
            json_diagram.semanticProperties.id = GARLATOR.SemanticTagPrefix + System.Guid.NewGuid().ToString();

            json_diagram.customProperties = new JObject();

            json_diagram.uiProperties = new JObject();
            json_diagram.uiProperties.id = GARLATOR.UiTagPrefix + System.Guid.NewGuid().ToString();
            return json_diagram;          
        }
        public static dynamic GetNewPage()
        {
            dynamic page = GetNewBaseObject();
            page.customProperties = new JObject();
            // Pages keep their semantic id directly on the page, unlike shapes, which nest it
            // inside semanticProperties.
            page.semanticId = GARLATOR.SemanticTagPrefix + System.Guid.NewGuid().ToString();
            return page;
        }
        public static dynamic GetNewShape()
        {
            dynamic shape = GetNewDiagramElement();
            shape.incomingFlows = new JArray();
            shape.outgoingFlows = new JArray();
            shape.attachedShapes = new JArray();
            // This relies on GetNewBaseObject having created uiProperties; on a missing object the
            // dynamic member access would throw at runtime.
            shape.uiProperties.semanticChildren = new JArray();
            shape.semanticProperties = new JObject();
            shape.semanticProperties.id = GARLATOR.SemanticTagPrefix + System.Guid.NewGuid().ToString();
          
            return shape;
        }
        public static dynamic GetNewFlow()
        {

            dynamic flow = GetNewDiagramElement();
            flow.flowProperties = new JObject();
            // Flows keep their semantic id under flowProperties instead of semanticProperties.
            flow.flowProperties.id = GARLATOR.SemanticTagPrefix + System.Guid.NewGuid().ToString();
            return flow;
        }
        public static dynamic GetNewStandardLoopCharacteristics()
        {
            dynamic dynObj = new JObject();
            dynObj.semanticType = GARLATOR.BPMNStandardType.StandardLoopCharacteristics;
            // Standard loops use the same string entry for testBefore that the parallel
            // multi-instance builder uses for isSequential; the two multi-instance builders differ
            // only in that value.
            dynObj.testBefore = StringTable.GetString339();
            return dynObj;
        }
        public static dynamic GetNewSequentialMultiInstanceLoopCharacteristics()
        {
            dynamic dynObj = new JObject();
            dynObj.semanticType = GARLATOR.BPMNStandardType.MultiInstanceLoopCharacteristics;
            dynObj.isSequential = StringTable.GetString338();
            return dynObj;
        }
        public static dynamic GetNewParallelMultiInstanceLoopCharacteristics()
        {
            dynamic dynObj = new JObject();
            dynObj.semanticType = GARLATOR.BPMNStandardType.MultiInstanceLoopCharacteristics;
            dynObj.isSequential = StringTable.GetString339();
            return dynObj;
        }



        #region New Shapes different configs

        private static dynamic GetNewDiagramElement()
        {
            dynamic json = GetNewBaseObject();
            json.eventDefinitions = new JArray();
            // Exactly one empty event definition is seeded, so callers can index
            // eventDefinitions[0] without a length check.
            json.eventDefinitions.Add(new JObject());
            json.eventDefinitions[0].definitionProperties = new JObject();
            return json;
        }

        private static dynamic GetNewBaseObject()
        {
            dynamic json = new JObject();
            json.visioProperties = new JObject();
            json.uiProperties = new JObject();
            return json;
        }

        internal static dynamic GetNewTypedShape(string semanticType)
        {
            dynamic json = GetNewShape();
            // Replaces the array GetNewShape already created, so the children below are the only
            // entries.
            json.uiProperties.semanticChildren = new JArray();
            // Pools, expanded or collapsed, get two children in order, participant then process;
            // every other type gets one child of its own type, e.g. a Pool yields [participant,
            // process].
            if (semanticType == GARLATOR.BPMNStandardType.Pool || semanticType == GARLATOR.BPMNStandardType.CollapsedPool)
            {
                json.uiProperties.semanticChildren.Add(GetNewSemanticChild(GARLATOR.BPMNStandardType.Participant));
                json.uiProperties.semanticChildren.Add(GetNewSemanticChild(GARLATOR.BPMNStandardType.Process));
            }
            else
            {
                json.uiProperties.semanticChildren.Add(GetNewSemanticChild(semanticType));
            }
            return json;
        }

        internal static dynamic SyncShapeFromVisio(Shape shape)
        {
            dynamic json = VisioExtensionMethods.Ext_deserializeProperties(shape);
            //if property exist do not update it, just add/fix the right information
            if (shape.Ext_GetMasterName() == MasterNames.Intermediate || shape.Ext_GetMasterName() == MasterNames.Start || shape.Ext_GetMasterName() == MasterNames.Final)
            {
                string eventType = VisioMacroUtil.GetEventType(shape);
                switch (eventType)
                {
                    case GARLATOR.BPMNStandardType.TimerEventDefinition:
                        if (json.uiProperties.semanticChildren != null)
                        {
                            // Timer events carry no semantic children; the shape is rewritten only
                            // if some were present.
                            json.uiProperties.semanticChildren = null;
                            shape.Ext_UpdateJsonShape((JObject)json);
                        }
                        break;
                    case GARLATOR.BPMNStandardType.MessageEventDefinition:
                    case GARLATOR.BPMNStandardType.ErrorEventDefinition:
                        // Message and error events keep whatever children are stored.
                        break;
                    default:
                        // The children are rebuilt when they are missing, number other than one,
                        // or the first one's semanticType differs from the lowercased event type
                        // plus the suffix; the || short-circuit keeps Count from being read on
                        // null, and a rebuild assigns a fresh id.
                        if (json.uiProperties.semanticChildren == null
                            || json.uiProperties.semanticChildren.Count != 1
                            || json.uiProperties.semanticChildren[0].semanticType != eventType.ToLower() + GARLATOR.EventDefinitionSuffix)
                        {
                            json.uiProperties.semanticChildren = new JArray();
                            json.uiProperties.semanticChildren.Add(GetNewSemanticChild(eventType.ToLower() + GARLATOR.EventDefinitionSuffix));
                            shape.Ext_UpdateJsonShape((JObject)json);
                        }
                        break;
                }
            }
            // The returned object already includes any correction, whether or not it was written
            // back.
            return json;
        }
        #endregion New Shapes different configs

    }
}
