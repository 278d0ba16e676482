// The add-in's own EvsaNor.Actions.CommonConstants (missing from the tree), written from its callers (BindingDefinition).
namespace EvsaNor.Actions
{
    /// <summary>
    /// Common constants of the shape binding actions.
    /// </summary>
    public static class CommonConstants
    {
        /// <summary>
        /// The empty string, skipped when the saved structures are read back.
        /// </summary>
        public const string Empty = "";
    }
}
