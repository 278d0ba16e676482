// The add-in's own EvsaNor.Forms.RenewalForm (missing from the tree), written from its caller VisioGarlatorServiceClient.
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenvoNia.Actions;
using ZenvoNia.API;
using ZenvoNia.Models;

namespace EvsaNor.Forms
{
    /// <summary>
    /// A small window in the lower right corner of Visio that tells the user who is not signed in,
    /// or whose subscription to the product is missing or ends within 30 days, about it, and offers
    /// the sign-in and the membership page. It closes itself once there is nothing left to tell.
    /// </summary>
    public class RenewalForm : Form
    {
        private const int RenewalDays = 30;

        private readonly CommonGARLATORServiceClient _client;
        private readonly Label _statusLabel = new Label();
        private readonly Button _signInButton = new Button();
        private readonly Button _buyButton = new Button();

        public RenewalForm(Microsoft.Office.Interop.Visio.Application visioApplication, CommonGARLATORServiceClient client)
        {
            _client = client;
            Text = client.Product.ProductName;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            BackColor = Color.White;
            ClientSize = new Size(320, 90);

            _statusLabel.SetBounds(10, 10, 300, 40);
            _signInButton.Text = "Sign in";
            _signInButton.SetBounds(154, 57, 75, 23);
            _signInButton.Click += (sender, e) => new AutoLoginAction(_client, true).Run();
            _buyButton.Text = "Buy";
            _buyButton.SetBounds(235, 57, 75, 23);
            _buyButton.Click += (sender, e) => BuyMembership();
            Controls.AddRange(new Control[] { _statusLabel, _signInButton, _buyButton });

            int left, top, width, height;
            visioApplication.Window.GetWindowRect(out left, out top, out width, out height);
            StartPosition = FormStartPosition.Manual;
            Location = new Point(left + width - Width - 20, top + height - Height - 40);
            ShowStatus();
        }

        /// <summary>
        /// Shows the user's current state, or closes the window when the user is signed in with a
        /// subscription that does not end within 30 days.
        /// </summary>
        public void UpdateStatus()
        {
            if (!ShowStatus())
            {
                Close();
            }
        }

        private void BuyMembership()
        {
            new UpgradeMembershipAction(_client).Run();
            UpdateStatus();
        }

        /// <summary>
        /// Puts the user's state into the window; false when there is nothing to tell.
        /// </summary>
        private bool ShowStatus()
        {
            UserInfo userInfo = _client.UserInfo;
            string sku = _client.Product.GetProductSKU();
            string productName = _client.Product.ProductName;
            _signInButton.Visible = userInfo == null;
            if (userInfo == null)
            {
                _statusLabel.Text = "You are not signed in. Sign in to use " + productName + ".";
                return true;
            }
            if (!userInfo.HasSubscription(sku))
            {
                _statusLabel.Text = "You have no subscription to " + productName + ".";
                return true;
            }
            DateTime? expiration = userInfo.GetSubscriptionExpiration(sku);
            double days = expiration.HasValue ? Math.Floor(expiration.Value.Subtract(DateTime.Now).TotalDays) : double.MaxValue;
            if (days <= RenewalDays)
            {
                _statusLabel.Text = "Your subscription to " + productName + " ends in " + Math.Max(days, 0) + " days.";
                return true;
            }
            return false;
        }
    }
}
