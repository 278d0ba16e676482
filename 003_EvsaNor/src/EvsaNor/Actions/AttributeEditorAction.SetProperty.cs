/*
 * Writes one property value into the semantic object of an element and keeps the Visio shape in
 * step with it. The value is normalised and stored through GetOrSetProperty on the object that
 * _usedObjects holds for the element's id. Some properties then also update the shape text or
 * related data, after which the shape and document properties are saved. The call returns the id
 * of the updated object.
 */
using System;
using System.Windows.Forms;
using IVisio = Microsoft.Office.Interop.Visio;
using ZenvoNia;
using ZenvoNia.Actions;
using ZenvoNia.Interfaces;
using static ZenvoNia.Utils.DynamicJson;
using ZenvoNia.Models;
using ZenvoNia.Enums;
using EvsaNor.Utils;
using EvsaNor.Models;

using Newtonsoft.Json;


namespace EvsaNor.Actions
{
    using Configuration = ZenvoNia.Models.Configuration;

    internal partial class AttributeEditorAction : AbstractClientAction, AttributeEditor
    {
        public string setProperty(string bpmnElement, string propertyName, string value)
        {
            // Case-insensitive matches of the space and null markers are rewritten to the marker's
            // own spelling, so later code can compare them exactly.
            value = string.Equals(value, SpecialValues.SpaceValue, StringComparison.OrdinalIgnoreCase)
                ? SpecialValues.SpaceValue
                : value;
            value = string.Equals(value, SpecialValues.NullValue, StringComparison.OrdinalIgnoreCase)
                ? SpecialValues.NullValue
                : value;

            //Removes the surrounding double quotes
            if (propertyName == (PropertyConstant.EP_DocumentationName))
            {
                // Only the documentation value is unquoted, losing every leading and trailing
                // double quote: a value written as "note" in quotes becomes note.
                value = value.Trim('"');
            }

            BpmnElement element = JsonConvert.DeserializeObject<BpmnElement>(bpmnElement);
            // The element id must already be in _usedObjects, for example from getChildren or
            // listItems; otherwise the indexer throws.
            GetOrSetProperty(_usedObjects[element.Id], propertyName, value, PropertyAction.Set);
            Configuration.Instance.Trace("bpmnElement::" + bpmnElement + ":propertyName::" + propertyName + ":value::" +
                                         value);
            // For the two uri-style cases the value is itself a key of _usedObjects, and that
            // object's name text becomes the shape's name or subprocess text. A lane name goes to
            // whichever text part the element's textType names, and a data object name goes to the
            // data object text.
            switch (propertyName)
            {
                case PropertyConstant.EP_DataObjectUri:
                    AttributeEditorUtil.UpdateDataObjectCollectionProp(element.Id, value, _shape);
                    break;
                case PropertyConstant.EP_CallActivityUri:
                    AttributeEditorUtil.UpdateCallActivityManageDesigner(_usedObjects[value], _shape);
                    if (_usedObjects[value].name != null)
                    {
                        UpdateShapeText(PropertyConstant.EP_Name, _usedObjects[value].name.text);
                    }
                    break;
                case PropertyConstant.EP_SubprocessTypeName:
                    if (_usedObjects[value].name != null)
                    {
                        UpdateShapeText(PropertyConstant.EP_SubprocessName, _usedObjects[value].name.text);
                    }
                    break;
                case PropertyConstant.EP_LaneName:
                    // When textType matches neither name, the shape text stays unchanged.
                    if (_usedObjects[element.Id].textType == PropertyConstant.EP_Name)
                    {
                        UpdateShapeText(PropertyConstant.EP_Name, value);
                    }
                    else if (_usedObjects[element.Id].textType == PropertyConstant.EP_SubprocessName)
                    {
                        UpdateShapeText(PropertyConstant.EP_SubprocessName, value);
                    }
                    break;
                case PropertyConstant.EP_DataObjectName:
                    UpdateShapeText(PropertyConstant.EP_DataObjectText, value);
                    break;
            }

            // Both saves run for every property, including those with no case above.
            UpdateShapeProperties();
            UpdateDocumentProperties();

            // Returns the id field of the object the value was written to.
            return _usedObjects[element.Id].id;
        }
    }
}
