// The add-in's own ZenvoNia.Enums.PropertyConstant (missing from the tree), written from its callers (AttributeEditorAction).
namespace ZenvoNia.Enums
{
    /// <summary>
    /// Property names of the attribute editor, and the kinds of shape text that AttributeEditorAction.UpdateShapeText
    /// sets ("D" the data object state, "R"/"S" the name).
    /// </summary>
    public static class PropertyConstant
    {
        /// <summary>
        /// Property of the documentation, stored without its surrounding quotes.
        /// </summary>
        public const string EP_DocumentationName = "EP_DocumentationName";

        /// <summary>
        /// Property of the data object reference.
        /// </summary>
        public const string EP_DataObjectUri = "EP_DataObjectUri";

        /// <summary>
        /// Property of the called activity reference.
        /// </summary>
        public const string EP_CallActivityUri = "EP_CallActivityUri";

        /// <summary>
        /// Property of the sub-process type.
        /// </summary>
        public const string EP_SubprocessTypeName = "EP_SubprocessTypeName";

        /// <summary>
        /// Property of the lane name.
        /// </summary>
        public const string EP_LaneName = "EP_LaneName";

        /// <summary>
        /// Property of the data object name.
        /// </summary>
        public const string EP_DataObjectName = "EP_DataObjectName";

        /// <summary>
        /// Shape text kind of an element name (UpdateShapeText sets the name part).
        /// </summary>
        public const string EP_Name = "R";

        /// <summary>
        /// Shape text kind of a sub-process name (UpdateShapeText sets the name part).
        /// </summary>
        public const string EP_SubprocessName = "S";

        /// <summary>
        /// Shape text kind of a data object state (UpdateShapeText sets the state part).
        /// </summary>
        public const string EP_DataObjectText = "D";
    }
}
