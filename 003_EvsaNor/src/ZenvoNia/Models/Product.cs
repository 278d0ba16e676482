using System;
using System.Collections.Generic;
using System.IO;
using ZenvoNia.API;

namespace ZenvoNia.Models
{
    /// <summary>
    /// The product the add-in sells: its SKU and keys (given by the host-specific subclass), its
    /// service client, and whether the signed-in user holds a subscription to it.
    /// </summary>
    public abstract class Product
    {
        private readonly string _officeProductName;
        private readonly string _officeProductVersion;

        protected Product()
        {
        }

        protected Product(string officeProductName, string officeProductVersion)
        {
            _officeProductName = officeProductName;
            _officeProductVersion = officeProductVersion;
        }

        /// <summary>
        /// Raised by InvalidateToolbar; the add-in's start refreshes its ribbon and command bars on it.
        /// </summary>
        public event Action ToolbarInvalidated;

        public CommonGARLATORServiceClient Client { get; set; }

        public string ProductName
        {
            get { return Configuration.Instance.GetAppValue("ProductName"); }
        }

        public string Version
        {
            get { return Configuration.Instance.GetAppValue("Version") ?? GetType().Assembly.GetName().Version.ToString(); }
        }

        public string OfficeProductVersion
        {
            get { return _officeProductVersion; }
        }

        /// <summary>
        /// True while the signed-in user holds a subscription to the product's SKU.
        /// </summary>
        public virtual bool Licensed
        {
            get
            {
                UserInfo userInfo = Client != null ? Client.UserInfo : null;
                return userInfo != null && userInfo.HasSubscription(GetProductSKU());
            }
        }

        public string BuildUserAgent()
        {
            return ProductName + "/" + Version + " (" + _officeProductName + " " + _officeProductVersion + "; " + Environment.OSVersion + ")";
        }

        public void InvalidateToolbar()
        {
            if (ToolbarInvalidated != null)
            {
                ToolbarInvalidated();
            }
        }

        /// <summary>
        /// Keeps the Office version the product runs in among the user's values, for the usage reports.
        /// </summary>
        public virtual void PersistPreferences()
        {
            Configuration.Instance.SetPersistentUserValue("VisioVersion", _officeProductVersion);
        }

        public abstract IntPtr GetHandle();

        public abstract string GetApiKey();

        public abstract string GetPrivateKey();

        public abstract string GetProductSKU();

        public abstract string GetAdditionalSubscriptionsSKU();

        public abstract Dictionary<string, string> GetAdditionalSubscriptions();

        public abstract string getCurrentFileName();

        public abstract FileStream GetCurrentFileStream();

        public abstract void SaveActiveDocument();
    }
}
