// The add-in's own ZenvoNia.API.GARLATORConstants (missing from the tree), written from its callers (OpenCommentsAction).
namespace ZenvoNia.API
{
    /// <summary>
    /// Constants of the collaboration service.
    /// </summary>
    public static class GARLATORConstants
    {
        /// <summary>
        /// SKU of the collaboration subscription that the comments pane needs.
        /// </summary>
        public const string SKU = "SKU";
    }
}
