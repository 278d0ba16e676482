/*
 * Opens the comment thread popup for a clicked comment marker. Without a ReadOnly subscription it
 * runs the default configuration action and stops. Otherwise it marks the marker as selected in
 * VisioCommentManager and fills the singleton form's thread id and element. The element comes from
 * the attached shape, or from the marker's page id when no shape is given. It then shows the form
 * at the given point, and any exception is shown in a message box.
 */
using ZenvoNia.Forms;
using ZenvoNia.Models;
using EvsaNor.CustomProperties;
using EvsaNor.Forms;
using EvsaNor.Constants;
using ZenvoNia.API;
using Microsoft.Office.Interop.Visio;
using EvsaNor.Utils;
using System;

namespace EvsaNor.Actions
{
	public class ShowCommentAction
	{
		private CommonGARLATORServiceClient m_client;
		private Shape m_shape;
		private Shape m_commentMarker;
		private int m_x;
		private int m_y;

		public ShowCommentAction( CommonGARLATORServiceClient client, Shape shape, Shape commentMarker, int x, int y )
		{
			m_client = client;
			m_shape = shape;
			m_commentMarker = commentMarker;
			m_x = x;
			m_y = y;
		}

		public void Run()
		{
			if( !m_client.UserInfo.HasSubscription( SubscriptionType.ReadOnly ) )
			{
				new global::Configuration.DefaultConfigurationAction( m_client, ZenvoNia.Models.Configuration.Instance, false ).Run();
				return;
			}
			try
			{
				var form = VisioCommentThreadForm.Instance;
				// Set before the form opens because the form's save and promotion callbacks write
				// to whichever marker is selected here.
				VisioCommentManager.Instance.SelectedCommentMarker = m_commentMarker;
				// set the thread ID once we have it in UI
				form.Id = CustomPropertiesManager.GetCustomProperyValue( m_commentMarker, VisioProperties.IdPropKey );
				if (m_shape != null) {
					form.BpmElement = CustomPropertiesManager.GetCustomProperyValue( m_shape, VisioProperties.ElementPropKey );
				}
				else {
					form.BpmElement = ((Page)m_commentMarker.Parent).ID.ToString();
				}
				var url = Labels._DEFAULT_FILE_COMMENT_THREAD;

				form.ShowForm( new ActiveWindowWrapper( m_commentMarker.Application.Window ), url, m_client, m_x, m_y );
			}
			catch( Exception ex )
			{
				GARLATORMessageBox.Show( ex, false );
			}
		}
	}
}
