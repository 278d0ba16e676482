// The add-in's own Configuration.USER_MESSAGES (missing from the tree), written from its callers (ShapePropertyBinding, DefaultConfigurationAction).
namespace Configuration
{
    /// <summary>
    /// Texts of the shape binding dialogs and the name of the default configuration action.
    /// </summary>
    public static class USER_MESSAGES
    {
        /// <summary>
        /// Name of the default configuration action.
        /// </summary>
        public const string MNU_DISABLE_BPMN = "MNU_DISABLE_BPMN";

        /// <summary>
        /// Title of the binding dialog of a pool, lane, data store or end event.
        /// </summary>
        public const string MSG_DLG_TITLE_NAME = "Name";

        /// <summary>
        /// Title of the binding dialog of the other shapes, followed by the shape's object type.
        /// </summary>
        public const string MSG_DLG_TITLE_PROPERTY_NAME = "Property of ";

        /// <summary>
        /// Text of the binding dialog of a callout.
        /// </summary>
        public const string MSG_ASSOCIATE_TO_VISIO_ELEMENT = "Associate this callout with a Visio element.";

        /// <summary>
        /// Text of the binding dialog of a BPMN element.
        /// </summary>
        public const string MSG_DEFINE_STATE_FOR_THIS_ELEMENT = "Define the state of this element.";

        /// <summary>
        /// Text of the binding dialog of the other shapes.
        /// </summary>
        public const string MSG_NO_IMPLEMENTATION = "No binding is available for this element.";
    }
}
