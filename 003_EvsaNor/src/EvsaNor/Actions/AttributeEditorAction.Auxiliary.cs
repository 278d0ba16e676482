/*
 * Helpers of the attribute editor that read, change and write back the semantic objects kept in
 * _usedObjects, keyed by element id. Edits happen in memory and reach Visio only when
 * UpdateShapeProperties or UpdateDocumentProperties pushes ShapeProperties or DocumentProperties
 * to the shape or document sheet, so one of them must follow each edit. GetOrSetProperty takes a
 * single path, or a JSON object or array of paths. Removals on an attachment attribute keep the
 * shape's HasAttachment cell in step with the child count.
 */
using ZenvoNia;
using ZenvoNia.Interfaces;
using ZenvoNia.Utils;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using EvsaNor.Managers;
using EvsaNor.Forms;
using ZenvoNia.Actions;
using EvsaNor.Configs;

namespace EvsaNor.Actions
{
    #region Class AttributeEditorAction

    partial class AttributeEditorAction : AbstractClientAction, AttributeEditor
    {
        public int childrenCount(string bpmnElement, string childName, string namespace_)
        {
            // getChildren must return JSON array text; anything else makes JArray.Parse throw.
            string children = getChildren(bpmnElement, childName, namespace_);
            
            var arrayChildren = JArray.Parse(children);
            return arrayChildren.Count;
        }

        public string removeChild(string bpmnElement, string childName)
        {
            BpmnElement Bpmn = JsonConvert.DeserializeObject<BpmnElement>(bpmnElement);

            // An empty child name clears every property of the element and is the only branch that
            // refreshes the attachment cell; the cast throws unless the id maps to a JObject.
            if (String.IsNullOrEmpty(childName))
            {
                ((JObject)_usedObjects[Bpmn.Id]).RemoveAll();
                if (_isAttachmentAttribute)
                {
                    UpdateHasAttachmentCell();
                }
            }
            else
            {
                List<dynamic> listToAdd = DynamicJson.GetAsList(childName);
                foreach (var val in listToAdd)
                {
                    GetOrSetProperty(_usedObjects[Bpmn.Id], val.ToString(), null, DynamicJson.PropertyAction.Remove2);
                }
            }
            UpdateShapeProperties();

            if (_isSemanticLinkAttribute)
            {
                UpdateAcceleratorsWindow();
            }

            // Returns the element's JSON after the removal, not the removed part.
            return _usedObjects[Bpmn.Id].ToString();
        }

        private void UpdateAcceleratorsWindow()
        {
            if(AcceleratorsWindow.HasAcceleratorWindow(_shape.Document))
            {
                AcceleratorsWindow acceleratorsWindow = AcceleratorsWindow.GetOrCreateWindow(_shape.Document);
                acceleratorsWindow.GetWrapperFormPublic().RefreshUsedFrameworks();
            }
        }

        public string getFrameworksAtt()
        {            
            return Frameworks;
        }

        public void AttributeFormClosed(object sender, FormClosedEventArgs e)
        {
            ApplicationEventManager.Instance.AttachTextChanged();
        }

        #region Auxiliary

        [Obfuscation(Exclude = true)]
        dynamic GetOrSetProperty(dynamic container, string path)
        {
            return GetOrSetProperty(container, path, null, DynamicJson.PropertyAction.Get);
        }

        [Obfuscation(Exclude = true)]
        dynamic GetOrSetProperty(dynamic container, string path, dynamic value, DynamicJson.PropertyAction action)
        {
            // The path is tried as a JSON object, then as an array; both parse errors are
            // swallowed, so plain text such as a property name falls through to the single-path
            // case.
            object complexItem = null;
            try
            {
                complexItem = JObject.Parse(path);
            }
            catch (Exception)
            {
                try
                {
                    complexItem = JArray.Parse(path);
                }
                catch (Exception) { }
            }

            if (complexItem == null)
            {
                // For a container that has bpmnElement, the path gets a leading bracket before
                // DynamicJson resolves it.
                if (IsBpmnShape(container))
                    path = "[" + path;
                return DynamicJson.GetOrSetProperty(container, path, value, action);
            }

            if (complexItem.GetType() == typeof(JObject))
            {
                // An object path sets several properties at once, each name to its value's text,
                // and returns null.
                foreach (JProperty innerItem in ((JObject)complexItem).Properties())
                {
                    DynamicJson.GetOrSetProperty(container, innerItem.Name, innerItem.Value.ToString(), action);
                }
                return null;
            }

            if (complexItem.GetType() == typeof(JArray))
            {
                JObject obj = new JObject();
                foreach (var jToken in (JArray)complexItem)
                {

                    // An array lists paths to read, and the result maps each path to its value's
                    // text or to an empty string for null: with a = 5 and b missing, ["a","b"]
                    // gives {"a":"5","b":""}.
                    var returnValue = DynamicJson.GetOrSetProperty(container, jToken.ToString(), null, action);

                    obj[jToken.ToString()] = (returnValue != null) ? returnValue.ToString() : string.Empty;
                }

                return JsonConvert.SerializeObject(obj);
            }


            throw new Exception("Wrong type!");
        }

        bool IsBpmnShape(dynamic complexItem)
        {
            if(complexItem.bpmnElement != null)
            {
                return true;
            }
            return false;
        }

        
        void UpdateShapeProperties()
        {
            _shape.Ext_UpdateJsonShape((JObject)ShapeProperties);
        }

        void UpdateDocumentProperties()
        {
            _shape.Document.DocumentSheet.Ext_UpdateJsonShape((JObject)DocumentProperties);
        }

        /// <summary>
        /// Updates shape HasAttachment cell value if the number of children of the AttributeGroup corresponding to a shape attachemnt is different to zero
        /// </summary>
        void UpdateHasAttachmentCell()
        {
            // The query text is built from the attachment group constants and this shape's element
            // id cell.
            var count = childrenCount(MxGraphModelConfig.ATTRIBUTE_GROUP_BODY + _shape.Ext_GetCellValue(MxGraphModelConfig.ELEMENT_ID) + MxGraphModelConfig.ATTRIBUTE_GROUP_ATTACHMENT + MxGraphModelConfig.ELEMENT_ID + "\":" + "\"" + MxGraphModelConfig.ELEMENT_ID + "\"" + "}", MxGraphModelConfig.ELEMENT_ID, "");
            string hasAttachment = _shape.Ext_GetCellValue(MxGraphModelConfig.ELEMENT_HAS_ATTACHMENT);
            // The cell is written only when it disagrees with the count: 2 children with FALSE
            // gives TRUE, and 0 children with TRUE gives FALSE; any other state is left as it is.
            if(count > 0 && hasAttachment == ShapeConfig.SHAPE_HAS_ATTACHMENT_FALSE)
            {
                _shape.Ext_GetCell(MxGraphModelConfig.ELEMENT_HAS_ATTACHMENT).FormulaU = ShapeConfig.SHAPE_HAS_ATTACHMENT_TRUE;
            }
            else if(count == 0)
            {
                if(hasAttachment == ShapeConfig.SHAPE_HAS_ATTACHMENT_TRUE)
                {
                    _shape.Ext_GetCell(MxGraphModelConfig.ELEMENT_HAS_ATTACHMENT).FormulaU = ShapeConfig.SHAPE_HAS_ATTACHMENT_FALSE;
                }
            }
        }

        #endregion
    }

    #endregion
}
