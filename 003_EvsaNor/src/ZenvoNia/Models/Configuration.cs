using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace ZenvoNia.Models
{
    /// <summary>
    /// The add-in's settings. App values come from the settings file that ships beside the add-in
    /// (EvsaNor.settings.xml); user values and persistent user values are kept per user in a file
    /// under the user's application-data folder, so they outlive Visio.
    /// </summary>
    public class Configuration
    {
        public const string ON = "On";
        public const string ENABLE_VALIDATION = "EnableValidation";
        public const string WINDOW_STATE_NAME = "WindowState";
        public const string CUST_PROPERTY_NAME = "Id";
        public const string COMMENT_REFERENCE = "Comment Reference";
        public const string IMPORT_DATA = "Import Dataset";
        public const string CommentReference = "commentReference";
        public const string ImportDataset = "importDataset";
        public const string COMMENT_DEF = "commentDefinitions";
        public const string IMPORT_DATASET_DEF = "importDatasetDefinitions";

        private const string SettingsFileName = "EvsaNor.settings.xml";
        private const string ConnectedUrlKey = "ConnectedURL";
        private const string UserSection = "user";
        private const string PersistentSection = "persistent";

        private static Configuration _instance;

        private readonly Dictionary<string, string> _appValues = new Dictionary<string, string>();
        private readonly string _userFile;
        private readonly object _lock = new object();

        private Configuration(string settingsFile, string userFile)
        {
            _userFile = userFile;
            if (File.Exists(settingsFile))
            {
                XmlDocument document = new XmlDocument();
                document.Load(settingsFile);
                foreach (XmlElement element in document.SelectNodes("//add"))
                {
                    _appValues[element.GetAttribute("key")] = element.GetAttribute("value");
                }
            }
        }

        /// <summary>
        /// The settings of the add-in, read from the settings file beside the add-in's assembly the
        /// first time they are asked for.
        /// </summary>
        public static Configuration Instance
        {
            get
            {
                if (_instance == null)
                {
                    string folder = Path.GetDirectoryName(typeof(Configuration).Assembly.Location);
                    string userFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "EvsaNor");
                    _instance = new Configuration(Path.Combine(folder, SettingsFileName), Path.Combine(userFolder, "user-settings.xml"));
                }
                return _instance;
            }
        }

        /// <summary>
        /// A value of the shipped settings file, or null when the file does not hold the key.
        /// </summary>
        public string GetAppValue(string key)
        {
            string value;
            return _appValues.TryGetValue(key, out value) ? value : null;
        }

        public string GetUserValue(string key, string defaultValue)
        {
            return ReadUserValue(UserSection, key) ?? defaultValue;
        }

        public void SetUserValue(string key, string value)
        {
            WriteUserValue(UserSection, key, value);
        }

        public string GetPersistentUserValue(string key, string defaultValue)
        {
            return ReadUserValue(PersistentSection, key) ?? defaultValue;
        }

        /// <summary>
        /// Stores the value for the user; null removes it.
        /// </summary>
        public void SetPersistentUserValue(string key, string value)
        {
            WriteUserValue(PersistentSection, key, value);
        }

        /// <summary>
        /// The address of the collaboration service: the user's own choice when one is set, else
        /// the one the settings file ships with.
        /// </summary>
        public string GetConnectedURL()
        {
            return GetUserValue(ConnectedUrlKey, GetAppValue(ConnectedUrlKey));
        }

        /// <summary>
        /// Drops the user's own service address, so the shipped one is used again.
        /// </summary>
        public void ForgetConnectedURL()
        {
            SetUserValue(ConnectedUrlKey, null);
        }

        public void Trace(string message)
        {
            if ("true".Equals(GetAppValue("Trace"), StringComparison.OrdinalIgnoreCase))
            {
                System.Diagnostics.Trace.WriteLine(message);
            }
        }

        public void Debug(string message)
        {
            System.Diagnostics.Debug.WriteLine(message);
        }

        private string ReadUserValue(string section, string key)
        {
            lock (_lock)
            {
                XmlElement element = FindUserValue(LoadUserFile(), section, key);
                return element != null ? element.GetAttribute("value") : null;
            }
        }

        private void WriteUserValue(string section, string key, string value)
        {
            lock (_lock)
            {
                XmlDocument document = LoadUserFile();
                XmlElement element = FindUserValue(document, section, key);
                if (element == null && value != null)
                {
                    element = document.CreateElement(section);
                    element.SetAttribute("key", key);
                    document.DocumentElement.AppendChild(element);
                }
                if (value != null)
                {
                    element.SetAttribute("value", value);
                }
                else if (element != null)
                {
                    document.DocumentElement.RemoveChild(element);
                }
                Directory.CreateDirectory(Path.GetDirectoryName(_userFile));
                document.Save(_userFile);
            }
        }

        private XmlDocument LoadUserFile()
        {
            XmlDocument document = new XmlDocument();
            if (File.Exists(_userFile))
            {
                document.Load(_userFile);
            }
            else
            {
                document.AppendChild(document.CreateElement("settings"));
            }
            return document;
        }

        private static XmlElement FindUserValue(XmlDocument document, string section, string key)
        {
            foreach (XmlElement element in document.DocumentElement.GetElementsByTagName(section))
            {
                if (element.GetAttribute("key") == key)
                {
                    return element;
                }
            }
            return null;
        }
    }
}
