/*
 * Opens the comment linked to a Visio shape, or creates one when none is found. Open reads an ID
 * cell from the shape and asks the add-in host for matching comment IDs, then for comment shapes.
 * It shows the first match only when both lookups return items. Otherwise it hides the comment
 * thread form and, inside one undo scope, creates a comment shape, optionally seeds its text and
 * attaches it to the target shape.
 */
using System.Collections.Generic;
using App.Text;
using EvsaNor.CustomProperties;
using EvsaNor.Forms;
using Microsoft.Office.Interop.Visio;
using EvsaNor.Utils;

namespace App
{
    internal class CommentOpenCommand
    {
        private Shape _shape;
        private VisioApplication2 _application;
        /// <summary>
        /// When true, a newly created and attached comment is shown at once; an existing comment
        /// found by the lookup is shown whatever this flag is.
        /// </summary>
        private bool _showAfterCreate;
        private string _initialText;

        public CommentOpenCommand(VisioApplication2 application, Shape shape, string initialText, bool showAfterCreate)
        {
            _shape = shape;
            _initialText = initialText;
            _showAfterCreate = showAfterCreate;
            _application = application;
        }

        public void Open()
        {
            var shapeId = _shape.Ext_GetCellValue(StringTable.GetString596());

            List<string> commentIds = AddinHost.GetInstance().FindCommentIds(_application.ActiveDocument, shapeId);
            // Only the first comment ID, and the first shape found for it, are used; any others
            // are ignored.
            if (commentIds != null && commentIds.Count > 0)
            {
                List<Shape> commentShapes = AddinHost.GetInstance().FindCommentShapes(_application.ActiveDocument, commentIds[0]);
                if (commentShapes != null && commentShapes.Count > 0)
                {
                    AddinHost.GetInstance().ShowComment(commentShapes[0]);
                    return;
                }
            }

            VisioCommentThreadForm.Instance.HideForm();
            AddinHost host = AddinHost.GetInstance();
            // Creation, text setup and attachment share one undo scope, so a single undo removes
            // all of them; the finally block closes the scope with the commit flag set even if a
            // step throws.
            int undoScope = _application.BeginUndoScope(StringTable.GetString497());
            try
            {
                // The new comment is placed at the page origin (0, 0).
                Shape comment = host.CreateCommentShape(0.0, 0.0);
                if (_initialText != null)
                {
                    // The initial text is wrapped in the same string-table entry on both sides
                    // before being written as a formula; a null text leaves the cell unchanged.
                    comment.Ext_GetCell(StringTable.GetString1034()).FormulaU = StringTable.GetString87() + _initialText + StringTable.GetString87();
                }

                if (_shape != null)
                {
                    host.AttachComment(_shape, comment);
                    if (_showAfterCreate)
                    {
                        host.ShowComment(comment);
                    }
                }
            }
            finally
            {
                _application.EndUndoScope(undoScope, true);
            }
        }
    }
}
