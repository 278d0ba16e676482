// The add-in's own EvsaNor.Actions.Constant (missing from the tree), written from its callers (AttributeEditorAction).
namespace EvsaNor.Actions
{
    /// <summary>
    /// Item types, JSON keys, master names and trace texts of the attribute editor's item lists.
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// Item type of the document attributes.
        /// </summary>
        public const string attribute = "attribute";

        /// <summary>
        /// Document property that holds the attributes.
        /// </summary>
        public const string attributes = "attributes";

        /// <summary>
        /// Item type, and parameter type, of the events.
        /// </summary>
        public const string event_ = "event";

        /// <summary>
        /// Event type of a plug-in shape, whose parameters hold the events.
        /// </summary>
        public const string plugin = "plugin";

        /// <summary>
        /// Item type of the shapes that can be submitted.
        /// </summary>
        public const string submit = "submit";

        /// <summary>
        /// Master name of the node component.
        /// </summary>
        public const string NODE_COMPONENT_NAME = "NODE_COMPONENT_NAME";

        /// <summary>
        /// Master name of the swim lane component.
        /// </summary>
        public const string swimLaneComponent = "swimLaneComponent";

        /// <summary>
        /// Master name of the loop container.
        /// </summary>
        public const string LOOP_CONTAINER_NAME = "LOOP_CONTAINER_NAME";

        /// <summary>
        /// Item name of a business entity shape.
        /// </summary>
        public const string SHAPE_BUSINESS_ENTITY = "SHAPE_BUSINESS_ENTITY";

        /// <summary>
        /// Item name of a for-each shape.
        /// </summary>
        public const string SHAPE_FOR_EACH = "SHAPE_FOR_EACH";

        /// <summary>
        /// Cell that gives a listed shape its id.
        /// </summary>
        public const string NAME_U = "NameU";

        /// <summary>
        /// JSON key of an item's id.
        /// </summary>
        public const string id = "id";

        /// <summary>
        /// JSON key of an item's text.
        /// </summary>
        public const string text = "text";

        /// <summary>
        /// JSON key of an item's name.
        /// </summary>
        public const string name = "name";

        /// <summary>
        /// Trace text, followed by the item type.
        /// </summary>
        public const string listItems = "listItems of type ";

        /// <summary>
        /// Trace text, followed by the container id.
        /// </summary>
        public const string inContainerId = " in container ";

        /// <summary>
        /// Trace text, followed by the items.
        /// </summary>
        public const string returnValue = " returns ";
    }
}
