namespace EvsaNor.API
{
    /// <summary>
    /// Names of the cells in which the product keeps its metadata on each shape.
    /// </summary>
    public static class ProductMetadataConfigurationManager
    {
        /// <summary>
        /// The shape property that holds the stencil version the shape was last upgraded to.
        /// </summary>
        public const string PreferenceExtensionAreaName = "Prop.StencilVersion";
    }
}
