// The add-in's own EvsaNor.CustomProperties.GARLATORCommentMarkerCustomProperties (missing from the tree), written from its callers (CommentsWindowWrapper).
namespace EvsaNor.CustomProperties
{
    /// <summary>
    /// Custom properties of a comment marker shape.
    /// </summary>
    public static class GARLATORCommentMarkerCustomProperties
    {
        /// <summary>
        /// Custom property that holds the marker's comment thread id (the same as VisioProperties.IdPropKey).
        /// </summary>
        public const string THREAD_ID = "ThreadId";
    }
}
