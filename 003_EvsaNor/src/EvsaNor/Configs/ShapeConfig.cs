// The add-in's own EvsaNor.Configs.ShapeConfig (missing from the tree), written from its callers (AttributeEditorAction).
namespace EvsaNor.Configs
{
    /// <summary>
    /// Values of the shape configuration cells.
    /// </summary>
    public static class ShapeConfig
    {
        /// <summary>
        /// Value of MxGraphModelConfig.ELEMENT_HAS_ATTACHMENT when the shape has attachments (Visio TRUE).
        /// </summary>
        public const string SHAPE_HAS_ATTACHMENT_TRUE = "TRUE";

        /// <summary>
        /// Value of MxGraphModelConfig.ELEMENT_HAS_ATTACHMENT when it has none (Visio FALSE).
        /// </summary>
        public const string SHAPE_HAS_ATTACHMENT_FALSE = "FALSE";
    }
}
