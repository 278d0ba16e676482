// The add-in's own EvsaNor.Forms.MessageResources (missing from the tree), written from its callers (CommentsWindow).
namespace EvsaNor.Forms
{
    /// <summary>
    /// Texts of the add-in's windows.
    /// </summary>
    public static class MessageResources
    {
        /// <summary>
        /// Title of the comments window.
        /// </summary>
        public const string WindowTitles_Comments = "Comments";
    }
}
