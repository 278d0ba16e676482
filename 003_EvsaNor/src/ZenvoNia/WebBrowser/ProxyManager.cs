/*
 * Keeps two sets of proxy settings, one for plain URLs and one for https URLs, each with an
 * address, user name and password, and turns them into IWebProxy objects. InitializeInstance
 * creates one process-wide instance that loads the saved values from Configuration, and Instance
 * throws until that has happened. User names and passwords are stored AES-encrypted with a fixed
 * internal key, while addresses are stored as clear text. In both directions an empty stored
 * string stands for a missing value. Construction also switches the framework to lenient HTTP
 * header parsing through reflection.
 */
using System;
using System.Collections.Generic;


using System.Net;
using System.Reflection;

using ZenvoNia.Models;

namespace ZenvoNia.WebBrowser
{
    using Configuration = ZenvoNia.Models.Configuration;

    public class ProxyManager
    {
        /// <summary>
        /// The same key is used by SecurelyStoreCredentials and Retrieve; values can only be read
        /// back with the key that stored them.
        /// </summary>
        private const string INTERNAL_ENCRYPTION_KEY = "ENCRYPTION_KEY_PLACEHOLDER";

        private string userName;
        private string password;
        private string address;

        private string secureUserName;
        private string securePassword;
        private string secureAddress;


        private ZenvoNia.Models.Configuration configuration;
        /// <summary>
        /// Only stored here, for other code to read and set.
        /// </summary>
        private bool authenticationCancelledByUser = false;


        private Dictionary<string, string> extraHttpHeaders = new Dictionary<string, string>();

        private static ProxyManager instance;
        

        private ProxyManager(ZenvoNia.Models.Configuration configuration)
        {
            this.configuration = configuration;
            ProxyManager.SetAllowUnsafeHeaderParsing20(); // needed for .NET 4.0

            // Loads the saved values at once, so a null configuration throws inside Retrieve.
            Retrieve();
        }

        public static void InitializeInstance(ZenvoNia.Models.Configuration configuration)
        {
            // Calling this again replaces the instance and reloads from the given configuration;
            // references already taken keep the old object.
            instance = new ProxyManager(configuration);
        }


        public void SecurelyStoreCredentials()
        {
            // Without a configuration, nothing is persisted and the call does nothing.
            if (configuration != null)
            {
                // Null values are written as "" so that Retrieve can map them back to null.
                configuration.SetPersistentUserValue("proxyUserName", userName != null ? Crypto.EncryptStringAES(userName, INTERNAL_ENCRYPTION_KEY) : "");
                configuration.SetPersistentUserValue("proxyPassword", password != null ? Crypto.EncryptStringAES(password, INTERNAL_ENCRYPTION_KEY) : "");
                configuration.SetPersistentUserValue("proxyAddress", address != null ? address : "");

                configuration.SetPersistentUserValue("secureUserName", secureUserName != null ? Crypto.EncryptStringAES(secureUserName, INTERNAL_ENCRYPTION_KEY) : "");
                configuration.SetPersistentUserValue("securePassword", securePassword != null ? Crypto.EncryptStringAES(securePassword, INTERNAL_ENCRYPTION_KEY) : "");
                configuration.SetPersistentUserValue("secureAddress", secureAddress != null ? secureAddress : "");
            }
        }

        public void ResetCredentials()
        {
            this.userName = null;
            this.password = null;
            this.address = null;

            this.secureUserName = null;
            this.securePassword = null;
            this.secureAddress = null;

            // Persists the cleared state, so every stored key becomes "".
            this.SecurelyStoreCredentials();
        }


        private void Retrieve()
        {
            userName = configuration.GetPersistentUserValue("proxyUserName", "");
            // A value is decrypted only when it is non-empty; "" becomes null, which later means
            // the system proxy or default credentials.
            if (!"".Equals(userName))
            {
                userName = Crypto.DecryptStringAES(userName, INTERNAL_ENCRYPTION_KEY);
            }
            else
            {
                userName = null;
            }

            password = configuration.GetPersistentUserValue("proxyPassword", "");
            if (!"".Equals(password))
            {
                password = Crypto.DecryptStringAES(password, INTERNAL_ENCRYPTION_KEY);
            }
            else
            {
                password = null;
            }

            secureUserName = configuration.GetPersistentUserValue("secureUserName", "");
            if (!"".Equals(secureUserName))
            {
                secureUserName = Crypto.DecryptStringAES(secureUserName, INTERNAL_ENCRYPTION_KEY);
            }
            else
            {
                secureUserName = null;
            }

            securePassword = configuration.GetPersistentUserValue("securePassword", "");
            if (!"".Equals(securePassword))
            {
                securePassword = Crypto.DecryptStringAES(securePassword, INTERNAL_ENCRYPTION_KEY);
            }
            else
            {
                securePassword = null;
            }


            // Addresses were stored unencrypted, so they are read back as they are.
            address = configuration.GetPersistentUserValue("proxyAddress", "");
            if ("".Equals(address))
                address = null;

            secureAddress = configuration.GetPersistentUserValue("secureAddress", "");
            if ("".Equals(secureAddress))
                secureAddress = null;
        }


        public static ProxyManager Instance
        {
            get
            {
                if (instance == null)
                {
                    throw new Exception("Proxy Manager is not initialized.");
                }
                return instance;
            }
        }



        public IWebProxy GetWebProxy(string uri)
        {
            if (IsSecureUrl(uri))
            {
                if (!String.IsNullOrEmpty(this.secureAddress) || !String.IsNullOrEmpty(this.secureUserName))
                {
                    return createWebProxy(uri, this.secureUserName, this.securePassword, this.secureAddress);
                }
            }

            return createWebProxy(uri, this.userName, this.password, this.address);
        }


        private IWebProxy createWebProxy(string uri, string userName, string password, string address)
        {
            try
            {
                IWebProxy proxy;
                if (address == null)
                {
                    // No address means the system-configured proxy is used.
                    proxy = System.Net.WebRequest.GetSystemWebProxy();
                }
                else
                {
                    try
                    {
                        if (!address.StartsWith("http://"))
                            address = "http://" + address;
                        proxy = new System.Net.WebProxy(address);
                    }
                    catch (UriFormatException)
                    {
                        proxy = System.Net.WebRequest.GetSystemWebProxy();
                    }
                }

                // Explicit credentials need both a user name and a password; otherwise the current
                // Windows user's default credentials are sent.
                if (userName != null && password != null)
                {
                    proxy.Credentials = new System.Net.NetworkCredential(userName, password);
                }
                else
                {
                    proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                }
                return proxy;
            }
            catch (Exception)
            {
                // No Proxy Probably
            }
            // Any other failure returns null, so the caller gets no proxy object.
            return null;
        }


        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public string Address
        {
            get { return address; }
            set { address = value; }
        }

        public string SecureUserName
        {
            get { return secureUserName; }
            set { secureUserName = value; }
        }

        public string SecurePassword
        {
            get { return securePassword; }
            set { securePassword = value; }
        }

        public string SecureAddress
        {
            get { return secureAddress; }
            set { secureAddress = value; }
        }

        public ZenvoNia.Models.Configuration Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }


        public static bool IsSecureUrl(string url)
        {
            return url != null && url.StartsWith("https://");
        }

        /// <summary>
        /// Sets the private useUnsafeHeaderParsing flag on the framework's internal settings
        /// object, the same switch as the useUnsafeHeaderParsing configuration setting, so
        /// responses whose header lines break strict HTTP syntax are accepted. Returns true only
        /// when every reflection step found its target; a missing type, instance or field returns
        /// false and changes nothing.
        /// </summary>
        public static bool SetAllowUnsafeHeaderParsing20()
        {

            // Get the assembly that contains the internal class
            Assembly assembly = Assembly.GetAssembly(typeof(System.Net.Configuration.SettingsSection));

            if (assembly != null)
            {
                // Use the assembly in order to get the internal type for the internal class
                Type settingsSectionType = assembly.GetType("System.Net.Configuration.SettingsSectionInternal");

                if (settingsSectionType != null)
                {
                    // Use the internal static property to get an instance of the internal settings class.
                    // If the static instance isn't created allready the property will create it for us.
                    object anInstance = settingsSectionType.InvokeMember("Section",
                      BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic, null, null, new object[] { });

                    if (anInstance != null)
                    {
                        // Locate the private bool field that tells the framework is unsafe header parsing should be allowed or not
                        FieldInfo aUseUnsafeHeaderParsing = settingsSectionType.GetField("useUnsafeHeaderParsing", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (aUseUnsafeHeaderParsing != null)
                        {
                            // This is process-wide state and affects every later request made
                            // through System.Net.
                            aUseUnsafeHeaderParsing.SetValue(anInstance, true);
                            return true;
                        }
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// Packs both addresses into one string. Both set gives "S"+Address+"S"+SecureAddress, only
        /// Address gives it unchanged, only SecureAddress gives "S"+SecureAddress, and neither
        /// gives null; for example "p:80" and "s:443" give "Sp:80Ss:443". It reads through
        /// Instance, not this object, so it reflects the initialized singleton.
        /// </summary>
        public string getCefAddress()
        {
            string result = null;
            if (!String.IsNullOrEmpty(ProxyManager.Instance.Address))
            {
                if (!String.IsNullOrEmpty(ProxyManager.Instance.SecureAddress))
                {
                    result = "S" + ProxyManager.Instance.Address + "S" + ProxyManager.Instance.SecureAddress;
                }
                else
                {
                    result = ProxyManager.Instance.Address;
                }
            }
            else if (!String.IsNullOrEmpty(ProxyManager.Instance.SecureAddress))
            {
                result = "S" + ProxyManager.Instance.SecureAddress;
            }
            else
            {
                result = null;
            }

            return result;
        }


        public bool AuthenticationCancelledByUser
        {
            get { return this.authenticationCancelledByUser; }
            set { this.authenticationCancelledByUser = value; }
        }
    }


}
