/*
 * Builds a top-docked Collaboration Office command bar for Visio and keeps its buttons' enabled
 * and pressed states in step with the active document, licensing and server availability.
 * BuildCommandBar must succeed before Invalidate does anything, since Invalidate exits while the
 * bar is null. The click handlers mostly hand work to QueueMarkerEventAction with a named event.
 * Afterwards they re-read the comment mode or comments-window state to set the matching button's
 * pressed look.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using App;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Visio;
using System.Runtime.InteropServices;
using ZenvoNia.API;
using ZenvoNia.Interfaces;
using EvsaNor.Actions;
using EvsaNor.Forms;
using EvsaNor.Utils;
namespace EvsaNor.Toolbar
{
    [ComVisible(true)]
    public partial class CollaborationCommandBar
    {
        private CommandBar _commandBar;
        private CommonGARLATORServiceClient _client;
        /// <summary>
        /// Supplied by the caller and handed to each Build...Command helper along with the bar.
        /// </summary>
        private List<object> _referenceHolder;
        private VisioApplication2 _application;


        public CollaborationCommandBar(VisioApplication2 application, CommonGARLATORServiceClient client, List<object> referenceHolder)
        {
            _application = application;
            _client = client;
            _referenceHolder = referenceHolder;
        }

        public void Invalidate()
        {
            if (_commandBar == null)
                return;
            // Add Comment needs a Peldabex document, a licensed product and a commentable shape;
            // View Comments drops the shape requirement.
            _commandBar.Controls["Add Comment"].Enabled = VisioMacroUtil.IsPeldabexDocument(_application.ActiveDocument) && _client.Product.Licensed && AddinHost.Instance.HasCommentableShape(_application.ActiveDocument);
            _commandBar.Controls["View Comments"].Enabled = VisioMacroUtil.IsPeldabexDocument(_application.ActiveDocument) && _client.Product.Licensed;
            ((CommandBarButton)_commandBar.Controls["Add Comment"]).State = AddinHost.Instance.HasCommentMode() ? MsoButtonState.msoButtonDown : MsoButtonState.msoButtonUp;
            ((CommandBarButton)_commandBar.Controls["View Comments"]).State = CommentsWindow.HasCommentsWindow(_application.ActiveDocument) ? MsoButtonState.msoButtonDown : MsoButtonState.msoButtonUp;
            // These three controls also depend on the server being reachable, and Launch
            // additionally requires a Peldabex document.
            _commandBar.Controls["Export Data"].Enabled = _client.ServerIsAvailable && _client.Product.Licensed;
            _commandBar.Controls["Import Data"].Enabled = _client.ServerIsAvailable && _client.Product.Licensed;
            _commandBar.Controls["Launch GARLATOR Browser"].Enabled = _client.ServerIsAvailable && VisioMacroUtil.IsPeldabexDocument(_application.ActiveDocument) && _client.Product.Licensed;
        }

        public CommandBar BuildCommandBar(CommandBarsProvider commandbarsProvider)
        {
            try
            {
                var commandbars = commandbarsProvider.GetCommandBars();
                // Passing true for Temporary means Office deletes the bar when the host closes;
                // Missing.Value leaves the insertion position at its default.
                _commandBar = commandbars.Add("Collaboration", MsoBarPosition.msoBarTop, Missing.Value, true);
                _commandBar.Visible = true;
                //Custom Button
                BuildAddCommentCommand(_application, _referenceHolder, _commandBar);
                BuildViewCommentsCommand(_application, _referenceHolder, _commandBar);
                return _commandBar;
            }
            catch (Exception ex)
            {
                // On failure the field is cleared and null is returned, which leaves Invalidate
                // inert.
                System.Diagnostics.Trace.TraceError(ex.ToString());
                _commandBar = null;
                return null;
            }
        }

        private void AddCommentCommand_Action(CommandBarButton control, ref bool cancelDefault)
        {
            // Queues the named event rather than creating the comment itself.
            var action = new QueueMarkerEventAction(_application, "Visio.InitiateCreateComment");
            action.Run();
        }

        private void ViewCommentsCommand_Action(CommandBarButton control, ref bool cancelDefault)
        {
            var action = new QueueMarkerEventAction(_application, "Visio.LeaveCommentMode");
            action.Run();
        }

        private void LaunchGARLATORBrowserCommand_Action(CommandBarButton control, ref bool cancelDefault)
        {
            //Send metrics for a click event
            _client.LogMessage(new[] { "LaunchGARLATORBrowserCommand_Action", "ToolbarLaunchGARLATORBrowser" }, new[] { "Add Comment", "ExtensionToolbar" });
            // Runs the create-comment action directly with the client, then mirrors the resulting
            // comment mode on the Add Comment button.
            var action = new InitiateCreateCommentAction(_client);
            action.Run();
            ((CommandBarButton)_commandBar.Controls["Add Comment"]).State = AddinHost.Instance.HasCommentMode() ? MsoButtonState.msoButtonDown : MsoButtonState.msoButtonUp;
        }

        private void ViewCommentsAction_Action(CommandBarButton control, ref bool cancelDefault)
        {
            // Toggles the comments window: it opens the browser mode when none exists for the
            // active document and otherwise closes it, then sets the pressed state from whether a
            // window exists after the action.
            var hasCommentWindow = CommentsWindow.HasCommentsWindow(_application.ActiveDocument);

            if (!hasCommentWindow)
            {
                var action = new QueueMarkerEventAction(_application, "Visio.LaunchViewCommentBrowserMode");
                action.Run();
            }
            else
            {
                var action = new QueueMarkerEventAction(_application, "Visio.CloseViewCommentBrowser");
                action.Run();
            }
            ((CommandBarButton)_commandBar.Controls["View Comments"]).State = CommentsWindow.HasCommentsWindow(_application.ActiveDocument) ? MsoButtonState.msoButtonDown : MsoButtonState.msoButtonUp;
        }
    }
}
