/*
 * Opens an attribute editor dialog for one Visio shape and answers the dialog's property lookups
 * through the AttributeEditor interface. The constructor stores the shape and attribute name, and
 * registers the shape's JSON properties in _usedObjects under the value of one of the shape's
 * custom properties. InternalRun builds a description label and shows the modal window, passing
 * this object as the editor callback. getProperty reads a property either from the JSON element it
 * is given or from a registered object that element points to. Shape JSON, document JSON and the
 * frameworks list are each loaded on first use and then cached.
 */
namespace EvsaNor.Actions
{
    using Configuration = ZenvoNia.Models.Configuration;

    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows.Forms;
    using Microsoft.Office.Interop.Visio;
    using App.Text;
    using ZenvoNia.API;
    using ZenvoNia.Interfaces;
    using ZenvoNia.Models;
    using EvsaNor.Managers;
    using EvsaNor.Models;
    using ZenvoNia.Actions;
    using ZenvoNia.Forms;
    using Newtonsoft.Json.Linq;
    using static ZenvoNia.Utils.DynamicJson;
    using EvsaNor.Accelerators;
    using EvsaNor.Utils;
    using EvsaNor.CustomProperties;

    [Obfuscation(Exclude = true)]
    partial class AttributeEditorAction : AbstractClientAction, AttributeEditor
    {
        private bool _isAttachmentAttribute;
        private bool _isSemanticLinkAttribute;
        private readonly Shape _shape;
        private readonly string _attributeName;
        private dynamic _shapeProperties;
        private dynamic _documentProperties;
        private string _frameworks;

        /// <summary>
        /// Holds JSON objects keyed by a shape custom property value. getProperty uses it to
        /// resolve elements that point to a registered object; an unregistered key makes the
        /// indexer throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, dynamic> _usedObjects = new Dictionary<string, dynamic>();

        /// <summary>
        /// Reading this loads the shape JSON once and caches it. Assigning it replaces the cache
        /// and calls UpdateShapeProperties.
        /// </summary>
        private dynamic ShapeProperties
        {
            get
            {
                if (_shapeProperties == null)
                {
                    _shapeProperties = _shape.Ext_GetJsonShape();
                }
                return _shapeProperties;
            }
            set { _shapeProperties = value; UpdateShapeProperties(); }
        }

        /// <summary>
        /// Works like ShapeProperties, but for the document's JSON, and assignment calls
        /// UpdateDocumentProperties.
        /// </summary>
        private dynamic DocumentProperties
        {
            get
            {
                if (_documentProperties == null)
                {
                    _documentProperties = _shape.Document.Ext_getJsonShape();
                }
                return _documentProperties;
            }
            set { _documentProperties = value; UpdateDocumentProperties(); }
        }

        public AttributeEditorAction(CommonGARLATORServiceClient client, Shape shape, string attributeName) : base(client)
        {
            _shape = shape;
            _attributeName = attributeName;
            // Reading ShapeProperties here triggers the lazy load, so the dictionary entry and
            // later reads of the property share the cached object.
            _usedObjects.Add(CustomPropertiesManager.GetCustomProperyValue(shape, StringDecoder.DecodedString308()), ShapeProperties);
        }

        /// <summary>
        /// Asks the server once. If no accelerator is available, or the reply is null or
        /// whitespace, it uses the built-in list instead and caches that.
        /// </summary>
        private string Frameworks
        {
            get
            {
                if (_frameworks == null)
                {
                    try
                    {
                        _frameworks = AcceleratorsHelper.GetFrameworksFromServer();
                    }
                    catch (NoAcceleratorAvailable)
                    {
                    }

                    if (String.IsNullOrWhiteSpace(_frameworks))
                    {
                        _frameworks = StringDecoder.BuiltInFrameworks();
                    }
                }
                return _frameworks;
            }
        }

        #region Overrides of AbstractClientAction

        protected override void InternalRun()
        {
            ApplicationEventManager.Instance.DettachTextChanged();
            string elementDescription;

            // Uses a separator only when both parts are present: master "Task" and text " Review "
            // give "Task : Review", while master "Task" with blank text gives just "Task".
            if (!String.IsNullOrWhiteSpace(_shape.Ext_GetMasterName()) && !String.IsNullOrWhiteSpace(_shape.Text))
            {
                elementDescription = _shape.Ext_GetMasterName() + " : " + _shape.Text.Trim();
            }
            else
            {
                elementDescription = _shape.Ext_GetMasterName() + _shape.Text.Trim();
            }

            AttributeEditorWindow dialog = new AttributeEditorWindow(this.Client, CustomPropertiesManager.GetCustomProperyValue(_shape, StringDecoder.DecodedString308()),
                StringDecoder.DecodedString110(), _attributeName, this, elementDescription);

            // Modal call, so InternalRun does not return until the window is closed.
            dialog.ShowDialog(this);
        }

        #endregion

        #region Implementation of AttributeEditor

        public string getProperty(string bpmnElement, string propertyName)
        {
            dynamic props = JObject.Parse(bpmnElement);
            // An element without this key is read directly. Otherwise its nested key selects the
            // object that the constructor registered in _usedObjects.
            if (props[StringDecoder.DecodedString209()] == null)
            {
                string res = ((string)GetOrSetProperty(props, propertyName, null, PropertyAction.Get)).ToSafeString();

                // The values "Yes" and "No" are reported as the type name "Boolean" instead of as
                // the values themselves.
                if (res == "Yes" || res == "No")
                    res = "Boolean";

                Configuration.Instance.Trace("Called API (Mashup), for [" + bpmnElement + "] where " + propertyName + " = " + res);
                return res;
            }
            else
            {
                string res = ((string)GetOrSetProperty(_usedObjects[(string)props[StringDecoder.DecodedString209()][StringDecoder.DecodedString226()]],
                    propertyName, null, PropertyAction.Get)).ToSafeString();

                if (res == "Yes" || res == "No")
                    res = "Boolean";

                Configuration.Instance.Trace("Called API (Mashup), for [" + bpmnElement + "] where " + propertyName + " = " + res);
                return res;
            }
        }

        #endregion
    }
}
