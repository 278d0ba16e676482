/*
 * Singleton popup that hosts a browser page for one comment thread; its JavaScriptCallable methods
 * are the bridge the page calls into. Initialize must run before Instance, which throws otherwise.
 * ShowForm clears the show-all flag and opens the page. The page then calls
 * CommentInitCommentCallback, which caches the active document and user info for later callbacks
 * and returns the comment XML, thread id and element as JSON. Save and delete callbacks write
 * through VisioCommentManager and then reload the comments window if one is open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using EvsaNor.Constants;
using EvsaNor.Utils;
using System.Reflection;
using ZenvoNia.Forms;
using ZenvoNia.Models;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;
using ZenvoNia.API;
using Microsoft.Office.Interop.Visio;


namespace EvsaNor.Forms
{
	[ComVisible( true )]
	[Obfuscation( Exclude = true )]
	public class VisioCommentThreadForm : AbstractCommentThreadForm
	{
		private Microsoft.Office.Interop.Visio.Document _document;
		private string _xml;
		private UserInfo _userInfo;
		private bool _showAll;
		/// <summary>
		/// Created once by Initialize; instance methods use _instance and this interchangeably
		/// because they are the same object.
		/// </summary>
		private static VisioCommentThreadForm _instance;

		#region Singleton

		private VisioCommentThreadForm( ) : base( )
		{
		}

		/// <summary>
		/// Only the first call creates the form and stores the client; later calls ignore their
		/// argument, so ShowForm reassigns Client on every show.
		/// </summary>
		public static void Initialize( CommonGARLATORServiceClient client )
		{
			if( _instance == null )
			{
				_instance = new VisioCommentThreadForm( );
				_instance.Client = client;
			}
		}

		#endregion

		#region Javascript API

		[JavaScriptCallable]
		public string CommentInitCommentCallback( )
		{
			ZenvoNia.Models.Configuration.Instance.Trace( Labels._INIT_COMMENT_CALLED_FROM_CS );
			// retrieve comment xml from document
			_userInfo = Client.UserInfo;
			// Cached here and reused by save, delete and reload; until this callback runs,
			// _document is null and CommentSave skips writing document data.
			_document = VisioCommentManager.Instance.Application.ActiveDocument;
			_xml = VisioCommentManager.Instance.LoadCommentData( _document ).OuterXml;

			var obj = new JObject();
			obj [Labels._COMMENT_XML] = _xml;
			obj [Labels._COMMENT_THREAD_ID] = Id;
			obj [Labels._COMMENT_BPM_NAME] = BpmElement;
			return obj.ToString();
		}

		[JavaScriptCallable]
		public void AdjustHeight( string heightStr )
		{
			try
			{
				// A non-numeric string makes Convert.ToInt32 throw, which the catch below turns
				// into a message box.
				var height = Convert.ToInt32( heightStr ) ;
				ZenvoNia.Models.Configuration.Instance.Trace( Labels._ADJUST_HEIGHT_CALL_BACK_HEIGHT + height + Labels._AND_MY_FORM_HEIGHT + this.MaximumSize.Height );
				// turn on vertical scrollbars if the height is too tall
				if (height > this.MaximumSize.Height) {
					HideScrollbars = false;
				}

				// Adds 65 pixels to the height the page reports, for example 200 becomes 265.
				this.Height = (int)(height + 35 + 30);

				//Refresh form if Browser Height changes
				ZenvoNia.Models.Configuration.Instance.Trace( Labels._ADJUST_HEIGHT_CALL_BACK_BROWSER_HEIGHT+browser.Height );
				// Places the top edge one form height above y so the form grows upward from the
				// anchor point; with y 500 and Height 265 the top sits at 235.
				this.Location = new Point (x, y - this.Height);
				try{
					// A failure to invalidate is ignored so the update, focus and show steps still
					// run.
					this.Invalidate(this.Region);
				}catch(Exception){}
				this.Update();
				browser.Focus ();
				this.Visible = true;
			}catch( Exception ex )
			{
				GARLATORMessageBox.Show( ex, false );
			}
		}

		[JavaScriptCallable]
		public void CommentSave( string xml, string newThreadId )
		{
			try
			{
				ZenvoNia.Models.Configuration.Instance.Trace( Labels._COMMENT_SAVE_CALLED_WITH_NEW_THREAD_ID + ":" + newThreadId );
				Save( xml, newThreadId );
				_xml = xml;

				// Promotion happens only when a new id is given, the marker has the comment id
				// cell, and that cell currently reads the Labels._CURRENT value.
				var isShapePromoted = false;
				// if we've promoted a shape, change the id
				if( newThreadId != null && VisioCommentManager.Instance.SelectedCommentMarker.Ext_IfCellExist( Labels._COMMENT_ID_CELL_NAME ) &&
					Labels._CURRENT.Equals( VisioCommentManager.Instance.SelectedCommentMarker.Ext_GetCell( Labels._COMMENT_ID_CELL_NAME ).ResultStr[0]) )
				{
					// matched on a demoted comment, so promote it
					isShapePromoted = true;
					// Writes the new id into the marker cell, wrapped on both sides by the same
					// prefix constant, and updates Id so later callbacks use the promoted thread.
					VisioCommentManager.Instance.SelectedCommentMarker.Ext_GetCell( Labels._COMMENT_ID_CELL_NAME ).FormulaU = Labels._COMMENT_FORMULA_STRING_PREFIX + newThreadId + Labels._COMMENT_FORMULA_STRING_PREFIX;
					_instance.Id = newThreadId;
				}

				// create comments node and save file
				if( _document != null )
				{
					// The promotion flag goes to the manager along with the XML and new id.
					VisioCommentManager.Instance.SaveCommentData( _document, xml, newThreadId, isShapePromoted );
				}
			}
			catch( Exception ex )
			{
				GARLATORMessageBox.Show( ex, false );
			}
			// Runs even when saving threw, because the exception is caught above.
			ReloadCommentsWindow( );
		}

		[JavaScriptCallable]
		public string CommentGetUserDisplayName( )
		{
			ZenvoNia.Models.Configuration.Instance.Trace( Labels._GET_USER_DISPLAY_NAME );
			// Null until CommentInitCommentCallback has stored the user info; the email and image
			// URL getters below follow the same rule.
			if( _userInfo == null )
			{
				return null;
			}
			return _userInfo.DisplayName;
		}

		[JavaScriptCallable]
		public string CommentGetUserEmail( )
		{
			ZenvoNia.Models.Configuration.Instance.Trace( Labels._GET_USER_EMAIL );
			if( _userInfo == null )
			{
				return null;
			}
			return _userInfo.Email;
		}

		[JavaScriptCallable]
		public string CommentGetUserImageURL( )
		{
			ZenvoNia.Models.Configuration.Instance.Trace( Labels._COMMENT_GET_USER_IMAGE_URL );
			if( _userInfo == null )
			{
				return null;
			}
			return _userInfo.ImageUrl;
		}

		[JavaScriptCallable]
		public void CommentDeleteThread( string xml, string threadId )
		{
			ZenvoNia.Models.Configuration.Instance.Trace( Labels._DELETE_THREAD );
			// Unlike CommentSave, there is no exception handling here, so failures propagate to
			// the caller.
			VisioCommentManager.Instance.SaveCommentDataAndDeleteThread( _document, xml, threadId );
			ReloadCommentsWindow( );
		}

		[JavaScriptCallable]
		public void ShowAll( )
		{
			ZenvoNia.Models.Configuration.Instance.Trace( Labels._SHOW_ALL );
			// GetShowAll reports this flag to the page; RefreshForm reloads only when the form is
			// visible.
			_showAll = true;
			_instance.HideScrollbars = false;
			_instance.RefreshForm();
		}

		#endregion


		#region  CallBacks



		[JavaScriptCallable]
		public void CommentThreadEntryPromoted( string oldThreadId, string newThreadId )
		{
			ZenvoNia.Models.Configuration.Instance.Trace( Labels._COMMENT_THREAD_ENTRY_PROMOTED );
			// promote the shape of the corresponding comment marker
			VisioCommentManager.Instance.SelectedCommentMarker.Ext_GetCell( Labels._COMMENT_ID_CELL_NAME ).FormulaU = Labels._COMMENT_FORMULA_STRING_PREFIX + newThreadId + Labels._COMMENT_FORMULA_STRING_PREFIX;
			// Same cell rewrite as in CommentSave, but without checking the cell's current value.
			_instance.Id = newThreadId;
		}

		#endregion

		public static VisioCommentThreadForm Instance
		{
			get
			{
				if( _instance == null )
				{
					throw new Exception( Labels._NO_INSTANCE  );
				}
				return _instance;
			}
		}

		/// <summary>
		/// Does nothing when the form is already hidden.
		/// </summary>
		public void HideForm( )
		{
			if( _instance.Visible )
			{
				_instance.Hide();
				_instance.Visible = false;
			}
		}

		public void RefreshForm( )
		{
			if( _instance.Visible )
			{
				_instance.Go();
				_instance.Refresh();
			}
		}

		public void ShowForm( System.Windows.Forms.IWin32Window parent, string url, CommonGARLATORServiceClient client, int x, int y )
		{
			_instance.Client = client;
			ZenvoNia.Models.Configuration.Instance.Trace( Labels._SHOW_COMMENT_THREAD_FORM + x + "," + y );
			_showAll = false;
			// Calls the four-argument ShowForm overload that does the actual display.
			_instance.ShowForm( parent, url, x, y );
		}

		#region Callbacks

		[JavaScriptCallable]
		public void LoadedCommentCallback( string newThreadId )
		{
			// Only traces; no Visio state changes on load.
			ZenvoNia.Models.Configuration.Instance.Trace("No action to take in Visio" + newThreadId);
		}

		#endregion

		#region Javascript bridges

		[JavaScriptCallable]
		public bool GetShowAll()
		{
			return _showAll;
		}

		#endregion

		// Refresh the comments window
		private void ReloadCommentsWindow()
		{
			// Reloads only an existing comments window for the cached document and never opens a
			// new one.
			if( CommentsWindow.HasCommentsWindow( _document ) )
			{
				var commentsWindow = CommentsWindow.GetOrCreateCommentsWindow( null, _document );
				commentsWindow.ReloadBrowser();
			}
		}
	}
}
