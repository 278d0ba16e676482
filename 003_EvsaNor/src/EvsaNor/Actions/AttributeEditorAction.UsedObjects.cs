using System;
using System.Linq;
using ZenvoNia.Actions;
using ZenvoNia.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvsaNor.Actions
{
    partial class AttributeEditorAction : AbstractClientAction, AttributeEditor
    {
        /// <summary>
        /// Stands in for the obfuscator's lookup of a hidden string by number, whose data is not
        /// in the tree: like App.Text.StringDecoder it gives back its own name, so equal numbers
        /// give equal strings and distinct ones distinct strings.
        /// </summary>
        private static string eb(int key)
        {
            return "eb" + key;
        }

        /// <summary>
        /// Gives an event parameter of a plugin shape the id by which the editor and the used
        /// objects know it, when it has none yet.
        /// </summary>
        private void prepareEvent(dynamic eventParameter)
        {
            JObject item = (JObject)eventParameter;
            if (string.IsNullOrEmpty((string)item[Constant.id]))
            {
                item[Constant.id] = $"event_{Guid.NewGuid()}";
            }
        }

        /// <summary>
        /// Gives a new child the Attributes.Id by which the editor asks for it (its own id unless
        /// its properties brought one) and makes the child and the objects nested in its
        /// attributes known by their ids.
        /// </summary>
        private void UpdateUsedObjects(dynamic child)
        {
            JObject item = (JObject)child;
            if (!(item["Attributes"] is JObject))
            {
                item["Attributes"] = new JObject();
            }
            if (item["Attributes"]["Id"] == null)
            {
                item["Attributes"]["Id"] = item[Constant.id];
            }
            _usedObjects[(string)item[Constant.id]] = item;
            foreach (JObject inner in ((JObject)item["Attributes"]).Descendants().OfType<JObject>())
            {
                string id = (string)inner["Attributes"]?["Id"];
                if (!string.IsNullOrEmpty(id))
                {
                    _usedObjects[id] = inner;
                }
            }
        }

        /// <summary>
        /// Writes the properties (a json object) into the semantic object of the element: the one
        /// given, or when null the one the editor knows by the element's id.
        /// </summary>
        private void UpdateSemanticModel(string bpmnElement, string properties, dynamic semanticObject)
        {
            if (semanticObject == null)
            {
                semanticObject = _usedObjects[JsonConvert.DeserializeObject<BpmnElement>(bpmnElement).Id];
            }
            ((JObject)semanticObject).Merge(JObject.Parse(properties), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
        }
    }

    public class BpmnElement
    {
        private string m_id;
        public string Id
        {
            get { return m_id; }
            set { m_id = value; }
        }
    }
}
