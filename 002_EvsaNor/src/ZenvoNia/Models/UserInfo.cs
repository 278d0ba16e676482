/*
 * Holds the signed-in user's profile, token and subscription expirations, plus a 32x32 avatar
 * loaded in the background. Setting ImageUrl starts a BackgroundWorker whose doWork fetches the
 * picture over HTTP, reads it from a local file, or decodes inline base64 data, falling back to
 * Resources/Default.png, and then assigns the image field. Until that work finishes, Image returns
 * the previous picture or null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using ZenvoNia.API;
using ZenvoNia.WebBrowser;

namespace ZenvoNia.Models
{
    [ComVisible(true)]
    public class UserInfo
    {
        private CommonGARLATORServiceClient client;
        private Image image;
        private string imageUrl;
        private bool online;
        /// <summary>
        /// A null expiration marks a subscription that never expires.
        /// </summary>
        protected Dictionary<string, DateTime?> subscriptions = new Dictionary<string, DateTime?>();
        private string email = "";
        private string displayName = "";
        private string authToken = null;

        public UserInfo(CommonGARLATORServiceClient client)
        {
            this.client = client;
        }

        public string ImageUrl
        {
            // A null URL reads as the bundled default picture.
            get { return imageUrl ?? "Resources/Default.png"; }
            set
            {
                // Assigning the same value again starts no new download.
                if (imageUrl != value)
                {
                    imageUrl = value ?? "Resources/Default.png";
                    // ensure that we don't block the UI thread waiting for the image to download
                    BackgroundWorker imageWorker = new BackgroundWorker();
                    imageWorker.DoWork += new DoWorkEventHandler(doWork);
                    imageWorker.RunWorkerAsync();
                }
            }
        }

        private void doWork(object sender, DoWorkEventArgs e)
        {
            Image image = null;
            try
            {
                // Any URL starting with http, including https, is fetched; everything else is
                // treated as a file path first.
                if (imageUrl.StartsWith("http"))
                {
                    ProxiedHttpWebRequest wr = client.CreateHttpWebRequest(imageUrl);
                    wr.ProxiedRequest.AllowAutoRedirect = true;

                    try
                    {
                        WebResponse response = wr.GetResponse();
                        try
                        {
                            var buffer = new MemoryStream();
                            response.GetResponseStream().CopyTo(buffer);
                            buffer.Position = 0;
                            image = Image.FromStream(buffer);
                        }
                        finally
                        {
                            response.Close();
                        }                        
                    }
                    catch (Exception)
                    {
                        // A failed download replaces the URL itself with the default picture, so
                        // ImageUrl reports the fallback afterwards.
                        imageUrl = "Resources/Default.png";
                        image = System.Drawing.Image.FromFile(imageUrl);
                    }
                }
                else
                {
                    image = System.Drawing.Image.FromFile(imageUrl);
                }

            }
            catch (PathTooLongException)
            {
                // this is presently the most likely scenario (as the user pic is delivered as a base64 encoded 'image')
                string base64Data = imageUrl.Substring(imageUrl.IndexOf(',') + 1);
                // Everything after the first comma is decoded, e.g. "x,AAAA" gives "AAAA"; with no
                // comma IndexOf returns -1, so the whole string is decoded.
                byte[] bData = System.Convert.FromBase64String(base64Data);
                var stream = new MemoryStream(bData, 0, bData.Length);
                image = Image.FromStream(stream);
            }
            catch (Exception)
            {
            }
            // Any picture not exactly 32x32 is scaled to that size, e.g. a 96x64 image is squeezed
            // to 32x32 without keeping its aspect ratio, and the original is disposed once it has
            // been drawn.
            if (image != null && (image.Width != 32 || image.Height != 32))
            {
                Image original = image;
                image = resizeImage(original, 32, 32);
                original.Dispose();
            }
            // If every load failed, image is null here and the Image property returns null.
            this.image = image;
        }

        private Image resizeImage(Image imgToResize, int width, int height)
        {
            // The caller owns the new bitmap; the high-quality settings smooth the scaling to the
            // target size.
            Bitmap b = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage((System.Drawing.Image) b))
            {
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.DrawImage(imgToResize, 0, 0, b.Width, b.Height);
            }
            return b;
        }

        public Image Image
        {
            get { return image; }
        }

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        public bool Online
        {
            get { return online; }
            set { online = value; }
        }

        /// <summary>
        /// A listed subscription with no expiration counts as active, and one with a date stays
        /// active through that moment, e.g. one that expired an hour ago returns false; unlisted
        /// names return false.
        /// </summary>
        public bool HasSubscription(String subscription)
        {
            if (subscriptions.ContainsKey(subscription))
            {
                if (subscriptions[subscription] != null)
                {
                    return subscriptions[subscription].Value.CompareTo(DateTime.Now) >= 0;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unknown names get yesterday's time so callers see them as lapsed, while a listed
        /// subscription with no expiration returns null.
        /// </summary>
        public DateTime? GetSubscriptionExpiration(String subscription)
        {
            if (subscriptions.ContainsKey(subscription))
            {
                return subscriptions[subscription];
            }
            // assume its expired
            return DateTime.Now.AddDays(-1);
        }

        /// <summary>
        /// Adding a name that is already present overwrites its expiration instead of throwing.
        /// </summary>
        public void AddSubscription(String subscription, DateTime? expiration)
        {
            subscriptions[subscription] = expiration;
        }

        public string AuthToken
        {
            get { return authToken; }
            set { authToken = value; }
        }
    }
}
