/*
 * Holds the signed-in user's name, email, token, online flag, avatar and subscriptions. Setting
 * ImageUrl to a new value starts a background worker that loads the avatar from the service, from
 * a file, or from inline base64 data. It stores the avatar, redrawn to 32x32 in most cases, in the
 * Image property. No event reports when loading ends, so Image can be null or stale until the
 * worker finishes. Subscriptions map a name to an optional expiry, and HasSubscription and
 * GetSubscriptionExpiration both read that map.
 */
using System;
using System.Collections.Generic;
using ZenvoNia.WebBrowser;
using System.Drawing;
using System.Net;
using System.IO;
using ZenvoNia.API;
using System.ComponentModel;
using App.Text;
namespace ZenvoNia.Models
{
    public class UserInfo
    {

        /// <summary>
        /// Used only to create the proxied web request that downloads the avatar.
        /// </summary>
        ZenvoNia.API.CommonGARLATORServiceClient client;

        /// <summary>
        /// A null expiry means the subscription never lapses; keys use the default case-sensitive
        /// string comparison.
        /// </summary>
        protected Dictionary<string, DateTime?> subscriptions = new Dictionary<string, DateTime?>();

        public UserInfo(CommonGARLATORServiceClient client)
        {
            this.client = client;
        }

        private string email = StringDecoder.DecodedString110();
        private string displayName = StringDecoder.DecodedString110();
        private string imageUrl;
        private Image image;
        private bool online;

        public string ImageUrl
        {
            get
            {
                return imageUrl ?? StringDecoder.DecodedString1129();
            }
            set
            {
                if (imageUrl != value)
                {

                    // Null falls back to the same default path the getter returns, so the worker
                    // always has a string to test.
                    imageUrl = value ?? StringDecoder.DecodedString1129();
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(worker_DoWork);

                    // No completion handler is attached; the worker only assigns the image field
                    // when it ends.
                    worker.RunWorkerAsync();
                }
            }
        }
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Image img = null;
            try
            {
                if (imageUrl.StartsWith(StringDecoder.DecodedString1009()))
                {
                    // Goes through the service client so the download uses its proxy settings, and
                    // redirects are followed.
                    ProxiedHttpWebRequest req = client.CreateHttpWebRequest(imageUrl);
                    req.ProxiedRequest.AllowAutoRedirect = true;

                    try
                    {
                        using (WebResponse resp = req.GetResponse())
                        {
                            MemoryStream buffer = new MemoryStream();
                            resp.GetResponseStream().CopyTo(buffer);
                            buffer.Position = 0;
                            img = Image.FromStream(buffer);
                        }
                    }
                    catch (Exception)
                    {
                        // A failed download swaps in the default path, so ImageUrl later reports
                        // that path and not the one first set.
                        imageUrl = StringDecoder.DecodedString1129();
                        img = Image.FromFile(imageUrl);
                    }
                }
                else
                {
                    img = Image.FromFile(imageUrl);
                }
            }
            catch (PathTooLongException)
            {
                // Reached when the string is too long to be a path and is treated as inline data:
                // the base64 text after the first comma is decoded, e.g. "x,QUJD" gives "QUJD";
                // with no comma IndexOf returns -1 and the whole string is decoded.
                string imageData = imageUrl.Substring(imageUrl.IndexOf(',') + 1);
                byte[] imageBytes = System.Convert.FromBase64String(imageData);
                MemoryStream ms = new MemoryStream(imageBytes, 0, imageBytes.Length);
                img = Image.FromStream(ms);
            }
            catch (Exception ex)
            {
            }

            if (img != null)
            {
                if (img.Width != 32 && img.Height != 32)
                {
                    Image original = img;
                    img = resizeIfNeeded(original, 32, 32);
                    original.Dispose();
                }
            }

            this.image = img;
        }

        private Image resizeIfNeeded(Image img, int width, int height)
        {
            // Always draws into a new bitmap of the given size with bicubic interpolation, so the
            // aspect ratio is not kept.
            Bitmap b = new Bitmap(width, height);

            using (Graphics g = Graphics.FromImage(b))
            {
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                g.DrawImage(img, 0, 0, b.Width, b.Height);
            }
            return b;
        }

        public Image Image
        {
            get
            {
                return this.image;
            }
        }
        public string DisplayName { get { return this.displayName; } set { this.displayName = value; } }
        public string Email { get { return email; } set { email = value; } }

        public bool Online
        {
            get
            {
                return online;
            }
            set
            {
                online = value;
            }
        }


        /// <summary>
        /// Unknown names give false, a null expiry gives true, and otherwise the subscription
        /// counts while its expiry is now or later.
        /// </summary>
        public bool HasSubscription(string subscription)
        {
            if (subscriptions.ContainsKey(subscription))
            {
                DateTime? dt =  subscriptions[subscription];
                if (dt.HasValue)
                {
                    return subscriptions[subscription].Value.CompareTo(DateTime.Now) >= 0;
                }
                else
                {
                    return true;
                }

            }
            return false;
        }

        public DateTime? GetSubscriptionExpiration(string subscription)
        {
            if (subscriptions.ContainsKey(subscription))
            {
                return subscriptions[subscription];
            }
            // Unknown names get yesterday's time rather than null, so callers see an expired date;
            // null is returned only for a stored never-expiring entry.
            return DateTime.Now.AddDays(-1);
        }

        public void AddSubscription(string subscription, DateTime? expiration)
        {
            // Overwrites any earlier expiry for the same name.
            subscriptions[subscription] = expiration;
        }

        private string authToken;
        public string AuthToken { get { return this.authToken; } set { this.authToken = value; } }

    }
}
