/*
 * Chooses, from a Visio shape's type, which property names and dialog strings a binding uses, and
 * defines client actions. ShapeBinding reads the shape's type custom property once when it is
 * built. The base class asks for property names, the dialog title and the dialog text through
 * overrides, and each override derives its answer from that one cached value.
 * ConfiguredClientAction stores an action's configuration and menu data, and DefaultClientAction
 * fixes those values for creating a participant.
 */
using EvsaNor.CustomProperties;
using Microsoft.Office.Interop.Visio;
namespace ShapeBindings {
    class ShapeBinding : EvsaNor.Actions.BindingDefinition {
        /// <summary>
        /// Read once in the constructor, so later edits to the shape's type property are not seen
        /// by this instance. Each comparison puts the constant first, so a null value matches no
        /// type and falls to the method's last branch.
        /// </summary>
        private string _dataObjectType;

        public ShapeBinding(ZenvoNia.API.CommonGARLATORServiceClient client, Shape shape) : base(client, shape) {
            _dataObjectType = EvsaNor.CustomProperties.CustomPropertiesManager.GetCustomProperyValue(shape, LordeTorAutoUpdater.Resources2.ResourcesManager.CUSTOM_PROPERTIES_NAME_TYPE);
        }

        /// <summary>
        /// Document gives the document URL, and any of the four reference types gives the reference
        /// URL. Message flow gives the process-diagram URL when the shape's diagram type equals the
        /// group constant, and the process URL otherwise. Anything else gives the artefact URL. For
        /// example, DATA_OBJECT_TYPE_DOCUMENT_REFERENCE_OUT yields SELECTED_DOCUMENT_REFERENCE_URL.
        /// </summary>
        protected override string GetPropertyName() {
            if (ZenvoNia.Resources2.ResourcesManager.DATA_OBJECT_TYPE_DOCUMENT.Equals(_dataObjectType)) {
                return LordeTorAutoUpdater.Resources2.ResourcesManager.SELECTED_DOCUMENT_URL;
            }
            else if (ZenvoNia.Resources2.ResourcesManager.DATA_OBJECT_TYPE_DOCUMENT_REFERENCE_IN.Equals(_dataObjectType) || ZenvoNia.Resources2.ResourcesManager.DATA_OBJECT_TYPE_DOCUMENT_REFERENCE_INOUT.Equals(_dataObjectType) || ZenvoNia.Resources2.ResourcesManager.DATA_OBJECT_TYPE_DOCUMENT_REFERENCE_OUT.Equals(_dataObjectType) || ZenvoNia.Resources2.ResourcesManager.DATA_OBJECT_TYPE_DOCUMENT_REFERENCE.Equals(_dataObjectType)) {
                return LordeTorAutoUpdater.Resources2.ResourcesManager.SELECTED_DOCUMENT_REFERENCE_URL;
            }
            else if (ZenvoNia.Resources2.ResourcesManager.DATA_OBJECT_TYPE_MESSAGE_FLOW.Equals(_dataObjectType)) {
                // The diagram type is read from the shape on each call, not cached like the type;
                // == on strings compares values.
                if (EvsaNor.CustomProperties.CustomPropertiesManager.GetCustomProperyValue(Shape, ZenvoNia.Resources2.ResourcesManager.CPD_DIAGRAM_TYPE) == ZenvoNia.Resources2.ResourcesManager.DIAGRAM_ELEMENT_TYPE_GROUP) {
                    return LordeTorAutoUpdater.Resources2.ResourcesManager.SELECTED_PROCESS_DIAGRAM_URL;
                }
                else {
                    return LordeTorAutoUpdater.Resources2.ResourcesManager.SELECTED_PROCESS_URL;
                }
            }
            else {
                return LordeTorAutoUpdater.Resources2.ResourcesManager.SELECTED_ARTEFACT_URL;
            }
        }

        /// <summary>
        /// Holds the same five names that GetPropertyName can return.
        /// </summary>
        protected override System.Collections.Generic.List<string> GetPossiblePropertyNames() {
            return new System.Collections.Generic.List<string> { LordeTorAutoUpdater.Resources2.ResourcesManager.SELECTED_ARTEFACT_URL, LordeTorAutoUpdater.Resources2.ResourcesManager.SELECTED_DOCUMENT_URL, LordeTorAutoUpdater.Resources2.ResourcesManager.SELECTED_DOCUMENT_REFERENCE_URL, LordeTorAutoUpdater.Resources2.ResourcesManager.SELECTED_PROCESS_DIAGRAM_URL, LordeTorAutoUpdater.Resources2.ResourcesManager.SELECTED_PROCESS_URL };
        }

        /// <summary>
        /// Only the four reference types get the fixed not-found title. Plain document and message
        /// flow fall to the generic title, which appends the raw type, so a null type leaves
        /// TITLE_SELECT alone.
        /// </summary>
        public override string GetDialogTitle() {
            if (ZenvoNia.Resources2.ResourcesManager.DATA_OBJECT_TYPE_DOCUMENT_REFERENCE_IN.Equals(_dataObjectType) || ZenvoNia.Resources2.ResourcesManager.DATA_OBJECT_TYPE_DOCUMENT_REFERENCE_INOUT.Equals(_dataObjectType) || ZenvoNia.Resources2.ResourcesManager.DATA_OBJECT_TYPE_DOCUMENT_REFERENCE_OUT.Equals(_dataObjectType) || ZenvoNia.Resources2.ResourcesManager.DATA_OBJECT_TYPE_DOCUMENT_REFERENCE.Equals(_dataObjectType)) {
                return ZenvoNia.Resources2.ResourcesManager.TITLE_SELECT_NOT_FOUND_ELEMENT;
            }
            else {
                return ZenvoNia.Resources2.ResourcesManager.TITLE_SELECT + _dataObjectType;
            }
        }

        /// <summary>
        /// Here message flow shares the message-shape text with the reference types, unlike
        /// GetPropertyName, where it has its own branch.
        /// </summary>
        public override string GetDialogText() {
            if (ZenvoNia.Resources2.ResourcesManager.DATA_OBJECT_TYPE_DOCUMENT.Equals(_dataObjectType)) {
                return LordeTorAutoUpdater.Resources2.ResourcesManager.MESSAGE_MISSING_BINDING_DOCUMENT;
            }
            else if (ZenvoNia.Resources2.ResourcesManager.DATA_OBJECT_TYPE_DOCUMENT_REFERENCE_IN.Equals(_dataObjectType) || ZenvoNia.Resources2.ResourcesManager.DATA_OBJECT_TYPE_DOCUMENT_REFERENCE_INOUT.Equals(_dataObjectType) || ZenvoNia.Resources2.ResourcesManager.DATA_OBJECT_TYPE_DOCUMENT_REFERENCE_OUT.Equals(_dataObjectType) || ZenvoNia.Resources2.ResourcesManager.DATA_OBJECT_TYPE_DOCUMENT_REFERENCE.Equals(_dataObjectType) || ZenvoNia.Resources2.ResourcesManager.DATA_OBJECT_TYPE_MESSAGE_FLOW.Equals(_dataObjectType)) {
                return LordeTorAutoUpdater.Resources2.ResourcesManager.MESSAGE_MISSING_BINDING_MESSAGE_SHAPE;
            }
            else {
                return LordeTorAutoUpdater.Resources2.ResourcesManager.MESSAGE_MISSING_BINDING_ARTEFACT;
            }
        }

        /// <summary>
        /// Returns the same name for every shape, whatever its type.
        /// </summary>
        protected override string GetDocumentPropertyName() {
            return EvsaNor.Resources2.ResourcesManager.DOCUMENT_NAME_ARTEFACT_URL;
        }
    }

    abstract class ConfiguredClientAction : ZenvoNia.Actions.AbstractClientAction {
        private ZenvoNia.Models.Configuration _configuration;
        private bool _isStencil;
        private string _bpmnModelElementTag;
        private string _menuItem;
        private string _toolTipText;

        /// <summary>
        /// Only the client reaches the base class; the other five values stay in private fields of
        /// this class.
        /// </summary>
        public ConfiguredClientAction(ZenvoNia.API.CommonGARLATORServiceClient client, ZenvoNia.Models.Configuration configuration, bool isStencil, string bpmnModelElementTag, string menuItem, string toolTipText) : base(client) {
            _configuration = configuration;
            _isStencil = isStencil;
            _bpmnModelElementTag = bpmnModelElementTag;
            _menuItem = menuItem;
            _toolTipText = toolTipText;
        }

        private void LoadUserConfiguration(string menuItem) {
            // StartsWith(string) compares culture-sensitively; only menu items beginning with the
            // user-profile constant call GetUserInfo(true), and a null menu item throws
            // NullReferenceException.
            if (menuItem.StartsWith(ZenvoNia.Resources2.ResourcesManager.MENU_ITEM_USER_PROFILE)) {
                Client.GetUserInfo(true);
            }
        }
    }

    class DefaultClientAction : ConfiguredClientAction {
        /// <summary>
        /// CREATE_PARTICIPANT serves as both the menu item and the tooltip text, with the
        /// participant tag as the BPMN element.
        /// </summary>
        public DefaultClientAction(ZenvoNia.API.CommonGARLATORServiceClient client, ZenvoNia.Models.Configuration configuration, bool isStencil) : base(client, configuration, isStencil, ZenvoNia.Resources2.ResourcesManager.BPMN_ELEMENT_PARTICIPANT_UPPER, LordeTorAutoUpdater.Resources2.ResourcesManager.CREATE_PARTICIPANT, LordeTorAutoUpdater.Resources2.ResourcesManager.CREATE_PARTICIPANT) { }
    }
}
