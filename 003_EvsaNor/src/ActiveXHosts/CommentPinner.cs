/*
 * Opens an existing comment on a shape, or creates a new one. When the shape's id cell maps to a
 * comment thread in the active document that has a marker, the first marker of the first thread is
 * opened and nothing is created. Otherwise a comment shape is made inside one undo scope, given
 * the optional text, pinned to the shape, and opened if requested. The constructor only stores
 * state, and PinOrOpenComment does all the work.
 */
using Microsoft.Office.Interop.Visio;
using EvsaNor;
using EvsaNor.Forms;
using EvsaNor.Utils;
using App.Text;

namespace ActiveXHosts
{
    class CommentPinner
    {
        private Shape _shape;
        private Application _application;
        private bool _isOpenOnCreate;
        private string _commentText;

        public CommentPinner(Application application, Shape shape, string commentText, bool onCreate)
        {
            _shape = shape;
            _commentText = commentText;
            _isOpenOnCreate = onCreate;
            _application = application;
        }
        public void PinOrOpenComment()
        {
            // without a shape (a comment of the page) there is no thread of the shape to open
            if (_shape != null)
            {
                var id = _shape.Ext_GetCellValue(StringDecoder.DecodedString171());
                // The lookup chain is cell value, then thread ids, then markers of thread 0. A
                // null or empty result at either step falls through to creating a new comment.
                var threadsIds = VisioCommentManager.Instance.GetThreadIdsByBpmnId(_application.ActiveDocument, id);
                if (threadsIds != null && threadsIds.Count > 0)
                {
                    var markers = VisioCommentManager.Instance.GetCommentMarkersByThreadId(_application.ActiveDocument, threadsIds[0]);
                    if (markers != null && markers.Count > 0)
                    {
                        VisioCommentManager.Instance.OpenCommentBubble(markers[0]);
                        return;
                    }
                }
            }

            VisioCommentThreadForm.Instance.HideForm();
            var commentManager = VisioCommentManager.Instance;
            // Creation, text and pinning are grouped into one undo entry. The finally block ends
            // the scope with commit true even if a step throws, so the scope is always closed.
            var undoScopeId = _application.BeginUndoScope(StringDecoder.AddCommentUndoScopeName());
            try
            {
                // The comment is created at 0,0. With no shape it stays there unpinned and is
                // never opened, even when onCreate was true.
                var commentShape = commentManager.CreateCommentShape(0, 0);
                if (_commentText != null)
                {
                    // The text is written as a formula, with the same decoded string on both sides
                    // of it. A null text leaves the cell as created.
                    commentShape.Ext_GetCell(StringDecoder.CommentTextCell()).FormulaU = StringDecoder.DecodedString185() + _commentText + StringDecoder.DecodedString185();
                }
                if (_shape != null)
                {
                    commentManager.PinCommentToShapePoint(_shape, commentShape);
                    if (_isOpenOnCreate)
                    {
                        commentManager.OpenCommentBubble(commentShape);
                    }
                }
            }
            finally
            {
                _application.EndUndoScope(undoScopeId, true);
            }
        }
    }
}
