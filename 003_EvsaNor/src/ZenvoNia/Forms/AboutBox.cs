// The add-in's own ZenvoNia.Forms.AboutBox (missing from the tree), written from its caller ShowAboutBoxAction.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ZenvoNia.API;
using ZenvoNia.Models;

namespace ZenvoNia.Forms
{
    /// <summary>
    /// The about dialog: the product's name and version, the Office version it runs in, the
    /// signed-in user and the state of the user's licence for the product.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox(CommonGARLATORServiceClient client, Product product)
        {
            UserInfo userInfo = client.UserInfo;
            string user = userInfo == null ? "Not signed in" : userInfo.DisplayName + " (" + userInfo.Email + ")";

            Text = "About " + product.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            BackColor = Color.White;
            ClientSize = new Size(420, 200);

            Label title = new Label();
            title.Font = new Font(Font, FontStyle.Bold);
            title.Text = product.ProductName;
            title.SetBounds(12, 12, 396, 20);

            Label details = new Label();
            details.Text = "Version: " + product.Version + Environment.NewLine
                + "Office version: " + product.OfficeProductVersion + Environment.NewLine
                + "Signed in as: " + user + Environment.NewLine
                + "Licence: " + GetLicenceState(userInfo, product);
            details.SetBounds(12, 40, 396, 110);

            Button okButton = new Button();
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.SetBounds(333, 165, 75, 23);

            Controls.AddRange(new Control[] { title, details, okButton });
            AcceptButton = okButton;
            CancelButton = okButton;
        }

        /// <summary>
        /// Licensed (with the expiry date when the subscription has one) or not licensed.
        /// </summary>
        private static string GetLicenceState(UserInfo userInfo, Product product)
        {
            if (!product.Licensed)
            {
                return "Not licensed";
            }
            DateTime? expiration = userInfo.GetSubscriptionExpiration(product.GetProductSKU());
            return expiration.HasValue
                ? "Licensed until " + expiration.Value.ToString("d", CultureInfo.CurrentCulture)
                : "Licensed";
        }
    }
}
