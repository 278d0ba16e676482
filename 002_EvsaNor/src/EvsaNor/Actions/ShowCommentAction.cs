/*
 * Opens the comment thread popup for a clicked comment marker, or runs a default client action
 * instead when the user's subscription check fails. Run fills the singleton VisioCommentThreadForm
 * with the marker's id and the element the comments belong to, and registers the marker as the
 * shape to modify. It then shows the editor page at the stored screen position.
 */
using System;
using System.Runtime.InteropServices;
using App;
using ZenvoNia.API;
using ZenvoNia.Forms;
using ZenvoNia.Models;
using EvsaNor.CustomProperties;
using EvsaNor.Forms;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using ShapeBindings;
namespace EvsaNor.Actions
{
    [ComVisible(true)]
    public class ShowCommentAction
    {
        private CommonGARLATORServiceClient _client;
        private Shape _shape;
        private Shape _commentMarker;

        private int _x;
        private int _y;

        public ShowCommentAction(CommonGARLATORServiceClient client, Shape shape, Shape commentMarker, int x, int y)
        {
            _client = client;
            _shape = shape;
            _commentMarker = commentMarker;
            _x = x;
            _y = y;
        }

        public void Run()
        {
            // On this branch the form is never touched, so VisioCommentThreadForm does not need to
            // have been initialized.
            if (!_client.UserInfo.HasSubscription("Ca"))
            {
                new DefaultClientAction(_client, Configuration.Instance, false).Run();
                return;
            }

            try
            {
                // Instance throws if VisioCommentThreadForm.Initialize has not run; the catch
                // below turns that into a message box.
                var form = VisioCommentThreadForm.Instance;
                AddinHost.Instance.SetShapeToModify(_commentMarker);
                form.Id = CustomPropertiesManager.GetCustomProperyValue(_commentMarker, CustomPropId.Name);
                //If a marker is clicked, show comments related to the clicked element
                if (_shape != null)
                {
                    form.BpmElement = CustomPropertiesManager.GetCustomProperyValue(_shape, CustomPropBpmElement.Name);
                }
                else //else if the band is clicked, show comments related to the page
                {
                    form.BpmElement = ((Page)_commentMarker.Parent).ID.ToString();
                }
                var url = "../Resources/LordeTorAddinv2.0_editor.html#showComment=true";
                form.ShowForm(new ActiveWindowWrapper(_commentMarker.Application.Window), url, _client, _x, _y);
            }
            catch (Exception ex)
            {
                GARLATORMessageBox.Show(ex, false);
            }
        }
    }
}
