/*
 * Asks an update endpoint whether a newer build of a product exists and keeps the advertised
 * version and URLs. Callers set Url, ProductSKU, CurrentProductVersion and optionally
 * PartialUpdate and ForceUpdate, then call CheckForUpdate. After that they read AvailableVersion,
 * UpdateUrl, ChangelogUrl and DownloadUrl. The four result fields are cleared at the start of
 * every check, so a failed check never leaves stale values behind.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Runtime.InteropServices;

namespace ZenvoNia
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class OldUpdateManager
    {
        private string currentProductVersion;
        private string productSku;
        private string updateUrl;
        private string changeLogUrl;
        private string url;
        /// <summary>
        /// The result fields below hold values from the latest CheckForUpdate; they stay null
        /// unless the server offered a version that was accepted.
        /// </summary>
        private string availableVersion;
        private string downloadUrl;
        private bool forceUpdate;
        private bool partialUpdate;

        /// <summary>
        /// A partial check succeeds when a DownloadUrl arrived, and a full check succeeds when both
        /// Update and ChangeLog arrived. Any exception, whether from the network, the XML parse or
        /// a null Url, returns false.
        /// </summary>
        public bool CheckForUpdate()
        {
            try
            {
                this.changeLogUrl = null;
                this.updateUrl = null;
                this.downloadUrl = null;
                this.availableVersion = null;
                // The request carries the cookies that the service client holds for this
                // endpoint's URL.
                WebClient web = new WebBrowser.CookieAwareWebClient(ZenvoNia.API.CommonGARLATORServiceClient.GetCookieContainerForUrl(new Uri(Url)));
                // With url U, SKU P and version 1.2 the request is
                // U?id=P&current=ext&theVersion=1.2; partial mode adds type=partial before
                // theVersion.
                string fullUrl = string.Format(this.url + "?id={0}&current=ext&theVersion={1}", this.productSku, this.currentProductVersion);
                if (this.partialUpdate)
                {
                    fullUrl = string.Format(this.url + "?id={0}&current=ext&type=partial&theVersion={1}", this.productSku, this.currentProductVersion);
                }
                MemoryStream ms = new MemoryStream(web.DownloadData(fullUrl));
                XmlTextReader xmlReader = new XmlTextReader(ms);
                // Clearing both resolvers stops DTD or external-entity references in the response
                // from being fetched during parsing.
                xmlReader.XmlResolver = null;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(xmlReader);
                // The expected shape is Response/<sku>/Version with sibling Update, ChangeLog and
                // DownloadUrl elements; the SKU is placed into the XPath as an element name.
                XmlNode node = xmlDoc.SelectSingleNode("Response/" + this.productSku + "/Version");
                if (node != null)
                {
                    string aVersion = node.InnerText;
                    // ForceUpdate accepts the advertised version even when it is equal to or older
                    // than the current one.
                    if (CompareVersions(aVersion, this.currentProductVersion) > 0 || ForceUpdate)
                    {
                        this.availableVersion = aVersion;
                        node = xmlDoc.SelectSingleNode("Response/" + this.productSku + "/Update");
                        if (node != null)
                        {
                            this.updateUrl = node.InnerText;
                        }
                        node = xmlDoc.SelectSingleNode("Response/" + this.productSku + "/ChangeLog");
                        if (node != null)
                        {
                            this.changeLogUrl = node.InnerText;
                        }
                        node = xmlDoc.SelectSingleNode("Response/" + this.productSku + "/DownloadUrl");
                        if (node != null)
                        {
                            this.downloadUrl = node.InnerText;
                        }
                    }
                }
                if (this.partialUpdate)
                {
                    return (this.downloadUrl != null);
                }
                return (this.changeLogUrl != null && this.updateUrl != null);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// When both strings parse as System.Version the comparison is numeric, so "1.10" against
        /// "1.9" is positive. Otherwise it falls back to culture-aware string order, where "1.10-b"
        /// sorts before "1.9".
        /// </summary>
        private static int CompareVersions(string a, string b)
        {
            Version va, vb;
            if (Version.TryParse(a, out va) && Version.TryParse(b, out vb))
            {
                return va.CompareTo(vb);
            }
            return a.CompareTo(b);
        }

        public string ProductSKU
        {
            get { return productSku; }
            set { productSku = value; }
        }
        public string CurrentProductVersion
        {
            get { return this.currentProductVersion; }
            set { this.currentProductVersion = value; }
        }
        public string UpdateUrl
        {
            get { return this.updateUrl; }
            set { this.updateUrl = value; }
        }
        public string ChangelogUrl
        {
            get { return this.changeLogUrl; }
            set { this.changeLogUrl = value; }
        }
        public string Url
        {
            get { return this.url; }
            set { this.url = value; }
        }
        public string AvailableVersion
        {
            get { return this.availableVersion; }
            set { this.availableVersion = value; }
        }
        public string DownloadUrl
        {
            get { return downloadUrl; }
            set { downloadUrl = value; }
        }
        public bool ForceUpdate
        {
            get { return forceUpdate; }
            set { forceUpdate = value; }
        }
        public bool PartialUpdate
        {
            get { return partialUpdate; }
            set { partialUpdate = value; }
        }
    }
}
