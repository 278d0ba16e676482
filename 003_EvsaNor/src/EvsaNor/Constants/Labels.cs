// The add-in's own EvsaNor.Constants.Labels (missing from the tree), written from its callers
// (VisioCommentThreadForm, ShowCommentAction, CollaborationCommandBar).
using App.Text;

namespace EvsaNor.Constants
{
    /// <summary>
    /// Labels of the comment features: collaboration command bar control names, the marker events it
    /// queues, the keys and cells of a comment thread and the trace lines of the comment thread form.
    /// </summary>
    public static class Labels
    {
        #region Collaboration command bar

        /// <summary>
        /// Name of the collaboration command bar.
        /// </summary>
        public const string _COLLABORATION = "_COLLABORATION";

        /// <summary>
        /// Control of the bar that starts creating a comment.
        /// </summary>
        public const string _CREATE = "_CREATE";

        /// <summary>
        /// Control of the bar that shows or hides the comments pane.
        /// </summary>
        public const string _TOGGLE_MODE = "_TOGGLE_MODE";

        /// <summary>
        /// Control of the bar, and the marker event it queues, for "what could you do".
        /// </summary>
        public const string _WHAT_COULD_YOU_DO = "_WHAT_COULD_YOU_DO";

        /// <summary>
        /// Control of the bar, and the marker event it queues, for "learn more".
        /// </summary>
        public const string _LEARN_MORE = "_LEARN_MORE";

        /// <summary>
        /// Control of the bar that edits the properties.
        /// </summary>
        public const string _EDIT_PROPERTIES = "_EDIT_PROPERTIES";

        /// <summary>
        /// Marker event that opens the comments pane: the one MacroDispatcher answers with OpenCommentsAction.
        /// </summary>
        public static readonly string _IM_READY_FOR_COMMENTS = StringDecoder.DecodedString843();

        /// <summary>
        /// Marker event that closes the comments pane: the one MacroDispatcher answers with CommentsWindow.CloseCommentsWindow.
        /// </summary>
        public static readonly string _IM_DONE_WITH_COMMENTS = StringDecoder.DecodedString844();

        #endregion

        #region Telemetry

        /// <summary>
        /// Telemetry key of the event category.
        /// </summary>
        public const string _EVENT = "_EVENT";

        /// <summary>
        /// Telemetry key of the user action.
        /// </summary>
        public const string _USER_ACTION = "_USER_ACTION";

        /// <summary>
        /// Telemetry value: a comment was created from the comments toolbar.
        /// </summary>
        public const string _COMMENTS_TOOLBAR_CREATE = "_COMMENTS_TOOLBAR_CREATE";

        #endregion

        #region Comment thread

        /// <summary>
        /// Address of the comment thread page shown by VisioCommentThreadForm.
        /// </summary>
        public const string _DEFAULT_FILE_COMMENT_THREAD = "_DEFAULT_FILE_COMMENT_THREAD";

        /// <summary>
        /// Key of the comment XML in the object handed to the comment thread page.
        /// </summary>
        public const string _COMMENT_XML = "_COMMENT_XML";

        /// <summary>
        /// Key of the thread id in the object handed to the comment thread page.
        /// </summary>
        public const string _COMMENT_THREAD_ID = "_COMMENT_THREAD_ID";

        /// <summary>
        /// Key of the BPMN element in the object handed to the comment thread page.
        /// </summary>
        public const string _COMMENT_BPM_NAME = "_COMMENT_BPM_NAME";

        /// <summary>
        /// Cell of a comment marker that holds its thread id (the VisioProperties.IdPropKey custom property).
        /// </summary>
        public const string _COMMENT_ID_CELL_NAME = "Prop." + VisioProperties.IdPropKey;

        /// <summary>
        /// Thread id value of a demoted comment marker, which the next save promotes.
        /// </summary>
        public const string _CURRENT = "_CURRENT";

        /// <summary>
        /// Quote put on both sides of a thread id to make it a Visio string formula.
        /// </summary>
        public const string _COMMENT_FORMULA_STRING_PREFIX = "\"";

        /// <summary>
        /// Message of the exception thrown when the comment thread form is used before it is initialized.
        /// </summary>
        public const string _NO_INSTANCE = "The comment thread form is not initialized.";

        #endregion

        #region Trace lines

        /// <summary>
        /// Trace line: the comment thread page asked for its data.
        /// </summary>
        public const string _INIT_COMMENT_CALLED_FROM_CS = "CommentInitCommentCallback called.";

        /// <summary>
        /// Trace line, followed by the height the page asked for.
        /// </summary>
        public const string _ADJUST_HEIGHT_CALL_BACK_HEIGHT = "AdjustHeight called with height ";

        /// <summary>
        /// Trace line part, followed by the form's maximum height.
        /// </summary>
        public const string _AND_MY_FORM_HEIGHT = " and form maximum height ";

        /// <summary>
        /// Trace line, followed by the browser height.
        /// </summary>
        public const string _ADJUST_HEIGHT_CALL_BACK_BROWSER_HEIGHT = "AdjustHeight set the browser height to ";

        /// <summary>
        /// Trace line, followed by the new thread id.
        /// </summary>
        public const string _COMMENT_SAVE_CALLED_WITH_NEW_THREAD_ID = "CommentSave called with new thread id";

        /// <summary>
        /// Trace line: the page asked for the user's display name.
        /// </summary>
        public const string _GET_USER_DISPLAY_NAME = "CommentGetUserDisplayName called.";

        /// <summary>
        /// Trace line: the page asked for the user's e-mail.
        /// </summary>
        public const string _GET_USER_EMAIL = "CommentGetUserEmail called.";

        /// <summary>
        /// Trace line: the page asked for the user's image URL.
        /// </summary>
        public const string _COMMENT_GET_USER_IMAGE_URL = "CommentGetUserImageURL called.";

        /// <summary>
        /// Trace line: the page deleted a thread.
        /// </summary>
        public const string _DELETE_THREAD = "CommentDeleteThread called.";

        /// <summary>
        /// Trace line: the page asked to show the whole thread.
        /// </summary>
        public const string _SHOW_ALL = "ShowAll called.";

        /// <summary>
        /// Trace line: a thread entry was promoted.
        /// </summary>
        public const string _COMMENT_THREAD_ENTRY_PROMOTED = "CommentThreadEntryPromoted called.";

        /// <summary>
        /// Trace line, followed by the x,y position of the form.
        /// </summary>
        public const string _SHOW_COMMENT_THREAD_FORM = "Showing the comment thread form at ";

        #endregion
    }
}
