/*
 * Builds a Collaboration command bar in the Visio window and keeps its buttons' enabled and
 * pressed states current. BuildCommandBar creates the bar and its five buttons, and each button is
 * stored in the caller's reference list so its Click handler stays attached. Invalidate recomputes
 * the states from the active document, license and server availability, and it does nothing until
 * BuildCommandBar has succeeded. The Create button starts comment creation directly. The other
 * buttons queue a marker event named by a label constant and leave the work to whatever processes
 * that event.
 */
using System;
using System.Collections.Generic;
using ZenvoNia.API;
using ZenvoNia.Models;
using EvsaNor.Actions;
using EvsaNor.Constants;
using EvsaNor.Forms;
using EvsaNor.Utils;
using ZenvoNia.Interfaces;

namespace EvsaNor.Toolbar
{
	public partial class CollaborationCommandBar
	{
		private Microsoft.Office.Core.CommandBar m_commandBar;
		private CommonGARLATORServiceClient m_client;
		/// <summary>
		/// Caller-owned list; AddCommand appends every button so the COM wrappers and their event
		/// subscriptions are not collected.
		/// </summary>
		private List<object> m_referenceHolder;
		private Microsoft.Office.Interop.Visio.Application m_application;

		public CollaborationCommandBar( Microsoft.Office.Interop.Visio.Application application, CommonGARLATORServiceClient client, List<object> referenceHolder )
		{
			m_application = application;
			m_client = client;
			m_referenceHolder = referenceHolder;
		}

		public void Invalidate()
		{
			// Null before BuildCommandBar or after it failed.
			if( m_commandBar == null )
				return;
			bool isPeldabexDocument = VisioMacroUtil.IsPeldabexDocument( m_application.ActiveDocument );
			// Create needs the document check, a license and a valid comment target, while Toggle
			// Mode needs only the first two.
			m_commandBar.Controls[Labels._CREATE].Enabled = isPeldabexDocument && m_client.Product.Licensed && VisioCommentManager.Instance.IsValidTargetDocument( m_application.ActiveDocument );
			m_commandBar.Controls[Labels._TOGGLE_MODE].Enabled = isPeldabexDocument && m_client.Product.Licensed;
			((Microsoft.Office.Core.CommandBarButton)m_commandBar.Controls[Labels._CREATE]).State = VisioCommentManager.Instance.IsInCreationMode ? Microsoft.Office.Core.MsoButtonState.msoButtonDown : Microsoft.Office.Core.MsoButtonState.msoButtonUp;
			((Microsoft.Office.Core.CommandBarButton)m_commandBar.Controls[Labels._TOGGLE_MODE]).State = CommentsWindow.HasCommentsWindow( m_application.ActiveDocument ) ? Microsoft.Office.Core.MsoButtonState.msoButtonDown : Microsoft.Office.Core.MsoButtonState.msoButtonUp;
			// What could you do and Learn more need server and license, while Edit properties also
			// needs the document check.
			m_commandBar.Controls[Labels._WHAT_COULD_YOU_DO].Enabled = m_client.ServerIsAvailable && m_client.Product.Licensed;
			m_commandBar.Controls[Labels._LEARN_MORE].Enabled = m_client.ServerIsAvailable && m_client.Product.Licensed;
			m_commandBar.Controls[Labels._EDIT_PROPERTIES].Enabled = m_client.ServerIsAvailable && isPeldabexDocument && m_client.Product.Licensed;
		}

		public Microsoft.Office.Core.CommandBar BuildCommandBar( CommandBarsProvider commandbarsProvider )
		{
			// CommandBars
			try
			{
				var commanBars = commandbarsProvider.GetCommandBars( );
				// The final true marks the bar as temporary in the Office CommandBars API, so it
				// is not kept after the application closes.
				m_commandBar = commanBars.Add( Labels._COLLABORATION, Microsoft.Office.Core.MsoBarPosition.msoBarTop, System.Reflection.Missing.Value, true );
				m_commandBar.Visible = true;

				AddWhatCouldYouDoCommand( m_application, m_referenceHolder, m_commandBar );

				AddLearnMoreCommand( m_application, m_referenceHolder, m_commandBar );
				return m_commandBar;
			}
			catch( Exception ex )
			{
				System.Diagnostics.Trace.TraceError( ex.ToString( ) );
				// Cleared so Invalidate becomes a no-op after a failed build, and callers receive
				// null.
				m_commandBar = null;
				return null;
			}
		}

		#region Commands

		/// <summary>
		/// Adds the comment commands: create a comment, toggle the comments pane, and what the
		/// user could do with comments.
		/// </summary>
		private void AddWhatCouldYouDoCommand( Microsoft.Office.Interop.Visio.Application application, List<object> referenceHolder, Microsoft.Office.Core.CommandBar commandBar )
		{
			// The order of these calls is the left-to-right order of the buttons on the bar.
			AddCommand( commandBar, referenceHolder, Labels._CREATE, ExecuteNewComment );
			AddCommand( commandBar, referenceHolder, Labels._TOGGLE_MODE, ExecuteComments );
			AddCommand( commandBar, referenceHolder, Labels._WHAT_COULD_YOU_DO, ExecuteWhatCouldYouDo );
		}

		private void AddLearnMoreCommand( Microsoft.Office.Interop.Visio.Application application, List<object> referenceHolder, Microsoft.Office.Core.CommandBar commandBar )
		{
			AddCommand( commandBar, referenceHolder, Labels._LEARN_MORE, ExecuteLearnMore );
			AddCommand( commandBar, referenceHolder, Labels._EDIT_PROPERTIES, ExecuteEditProperties );
		}

		private static void AddCommand( Microsoft.Office.Core.CommandBar commandBar, List<object> referenceHolder, string caption, Microsoft.Office.Core._CommandBarButtonEvents_ClickEventHandler handler )
		{
			// The trailing true adds the button as a temporary control.
			var button = ( Microsoft.Office.Core.CommandBarButton )commandBar.Controls.Add( Microsoft.Office.Core.MsoControlType.msoControlButton, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, true );
			button.Caption = caption;
			// Controls are later looked up by this caption string, so captions on the bar must be
			// unique.
			button.Tag = caption;
			button.Click += handler;
			referenceHolder.Add( button );
		}

		void ExecuteEditProperties( Microsoft.Office.Core.CommandBarButton cmb, ref bool cancelDefault )
		{
			new QueueMarkerEventAction( m_application, Labels._EDIT_PROPERTIES ).Run( );
		}

		private void ExecuteWhatCouldYouDo( Microsoft.Office.Core.CommandBarButton cmb, ref bool cancelDefault )
		{
			new QueueMarkerEventAction( m_application, Labels._WHAT_COULD_YOU_DO ).Run( );
		}

		void ExecuteLearnMore( Microsoft.Office.Core.CommandBarButton cmb, ref bool cancelDefault )
		{
			new QueueMarkerEventAction( m_application, Labels._LEARN_MORE ).Run( );
		}

		void ExecuteNewComment( Microsoft.Office.Core.CommandBarButton cmb, ref bool cancelDefault )
		{
			// Logs the user action before starting creation.
			m_client.LogMessage(new string[]{Labels._EVENT,Labels._USER_ACTION}, new string[]{Labels._CREATE,Labels._COMMENTS_TOOLBAR_CREATE});
			var action = new InitiateCreateCommentAction( m_client );
			// The pressed state is read back from VisioCommentManager after Run, so it shows
			// whether creation mode is now active.
			action.Run( );
			( ( Microsoft.Office.Core.CommandBarButton )m_commandBar.Controls[Labels._CREATE] ).State = VisioCommentManager.Instance.IsInCreationMode ? Microsoft.Office.Core.MsoButtonState.msoButtonDown : Microsoft.Office.Core.MsoButtonState.msoButtonUp;
		}

		void ExecuteComments( Microsoft.Office.Core.CommandBarButton cmb, ref bool cancelDefault )
		{
			// Chooses the ready or done event depending on whether the active document already has
			// a comments window.
			var present = CommentsWindow.HasCommentsWindow( m_application.ActiveDocument );
			if( !present )
			{
				new QueueMarkerEventAction( m_application, Labels._IM_READY_FOR_COMMENTS ).Run( );
			}
			else
			{
				// After either event is queued, the button state reads window presence again.
				new QueueMarkerEventAction( m_application, Labels._IM_DONE_WITH_COMMENTS ).Run( );
			}
			( ( Microsoft.Office.Core.CommandBarButton )m_commandBar.Controls[Labels._TOGGLE_MODE] ).State = CommentsWindow.HasCommentsWindow( m_application.ActiveDocument ) ? Microsoft.Office.Core.MsoButtonState.msoButtonDown : Microsoft.Office.Core.MsoButtonState.msoButtonUp;
		}

		#endregion
	}
}
