// The add-in's own EvsaNor.Constants.VisioProperties (missing from the tree), written from its callers.
namespace EvsaNor.Constants
{
    /// <summary>
    /// Names of the custom properties (Prop section rows) that the comment actions read from shapes.
    /// </summary>
    public static class VisioProperties
    {
        /// <summary>
        /// Custom property of a comment marker that holds its comment thread id; the same row as
        /// GARLATORCommentMarkerCustomProperties.THREAD_ID and Labels._COMMENT_ID_CELL_NAME.
        /// </summary>
        public const string IdPropKey = "ThreadId";

        /// <summary>
        /// Custom property that holds a BPMN shape's element id (CommentsWindowWrapper reads "Id" the same way).
        /// </summary>
        public const string ElementPropKey = "Id";
    }
}
