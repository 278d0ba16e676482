// The add-in's own EvsaNor.Configs.MxGraphModelConfig (missing from the tree), written from its callers (AttributeEditorAction).
namespace EvsaNor.Configs
{
    /// <summary>
    /// Cells and element text of the attribute model of a shape, used to count its attachments.
    /// </summary>
    public static class MxGraphModelConfig
    {
        /// <summary>
        /// Cell that holds the shape's element id; also the key of the attachment group element.
        /// </summary>
        public const string ELEMENT_ID = "Prop.Id";

        /// <summary>
        /// Cell that tells whether the shape has attachments (ShapeConfig values).
        /// </summary>
        public const string ELEMENT_HAS_ATTACHMENT = "Prop.HasAttachment";

        /// <summary>
        /// Start of the JSON element of a shape's attachment group; the shape's element id follows it.
        /// </summary>
        public const string ATTRIBUTE_GROUP_BODY = "{\"Id\":\"";

        /// <summary>
        /// End of the attachment group id and start of the next key of the element.
        /// </summary>
        public const string ATTRIBUTE_GROUP_ATTACHMENT = "_Attachment\",\"";
    }
}
