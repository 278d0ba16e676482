/*
 * Holds the one process-wide product object for a Visio-hosted modeler. It gives the base Product
 * its SKUs, its add-on subscriptions, a window handle and access to the active Visio document.
 * Initialize must run exactly once before Instance is read, while NakedInstance also works before
 * that. The document members read the Visio Application assigned through VisioApplication, so that
 * property has to be set before they are called.
 */
using ZenvoNia.Models;
using Microsoft.Office.Interop.Visio;
using System;
using System.Collections.Generic;
using System.IO;

namespace EvsaNor.Models
{
    public class BpmnModelerForVisioProduct : Product
    {
        /// <summary>
        /// Maps each add-on SKU to its display name. It is built once in the static constructor,
        /// and GetAdditionalSubscriptions hands out this same instance, so any change a caller
        /// makes is seen everywhere.
        /// </summary>
        private static readonly Dictionary<string, string> Addons;

        static BpmnModelerForVisioProduct()
        {
            Addons = new Dictionary<string, string>();
            Addons.Add(BpsimSku, BpsimName);
            Addons.Add(TeamCollaborationSku, TeamCollaborationName);
        }

        public const string Sku = "triso-bpmn-2-0-modeler";
        public const string BpsimSku = "bpsim-subscription";
        public const string BpsimName = "BPSim Simulation";
        public const string BpsimUpsale = "bpsimUpsale";

        public const string TeamCollaborationSku = "team-collaboration-subscription";
        public const string TeamCollaborationName = "Team Collaboration";
        public const string TeamCollaborationUpsale = "teamCollaborationUpsale";

        private static BpmnModelerForVisioProduct _instance;
        private Application _visioApplication;

        private BpmnModelerForVisioProduct() { }
        private BpmnModelerForVisioProduct(string officeProductName, string officeProductVersion) : base(officeProductName, officeProductVersion) {}

        /// <summary>
        /// A second call throws instead of replacing the stored object, so references already taken
        /// from Instance stay the live product.
        /// </summary>
        public static BpmnModelerForVisioProduct Initialize(string officeProductName, string officeProductVersion)
        {
            if (_instance != null)
            {
                throw new Exception("Product is already initialized.");
            }
            _instance = new BpmnModelerForVisioProduct(officeProductName, officeProductVersion);
            return Instance;
        }

        public static BpmnModelerForVisioProduct Instance
        {
            get
            {
                if (_instance == null)
                {
                    throw new Exception("Configuration is not initialized yet.");
                }
                return _instance;
            }
        }

        /// <summary>
        /// When nothing is initialized, each call builds a new object through the parameterless
        /// constructor and does not store it, so Instance still throws afterwards.
        /// </summary>
        public static BpmnModelerForVisioProduct NakedInstance
        {
            get
            {
                if (_instance == null)
                {
                    return new BpmnModelerForVisioProduct();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Returns IntPtr.Zero when no Visio application or main window is attached.
        /// </summary>
        public override IntPtr GetHandle()
        {
            if (_visioApplication != null && _visioApplication.Window != null)
            {
                return new IntPtr(_visioApplication.Window.WindowHandle32);
            }
            return IntPtr.Zero;
        }

        public override string GetApiKey()
        {
            return "API_KEY_PLACEHOLDER";
        }

        /// <summary>
        /// Expects VisioApplication to be assigned and returns null when no document is active.
        /// </summary>
        public override string getCurrentFileName()
        {
            if (_visioApplication.ActiveDocument != null)
            {
                return _visioApplication.ActiveDocument.Name;
            }
            return null;
        }

        /// <summary>
        /// Copies the active document to a fresh temp file and clears its read-only flag so the
        /// copy can be opened for writing. FileShare.None locks the copy while the stream is open,
        /// and DeleteOnClose removes it when the caller disposes the returned stream.
        /// </summary>
        public override FileStream GetCurrentFileStream()
        {
            if (_visioApplication.ActiveDocument != null)
            {
                var filePath = Path.GetTempFileName();
                File.Copy(_visioApplication.ActiveDocument.FullName, filePath, true);
                var fileInfo = new FileInfo(filePath);
                if (fileInfo.IsReadOnly)
                {
                    fileInfo.IsReadOnly = false;
                }
                return new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
            }
            return null;
        }

        public override string GetPrivateKey()
        {
            return "PRIVATE_KEY_PLACEHOLDER";
        }

        public override string GetProductSKU()
        {
            return Sku;
        }

        /// <summary>
        /// Comma-joins the two add-on SKUs into
        /// "bpsim-subscription,team-collaboration-subscription", the same keys that Addons holds.
        /// </summary>
        public override string GetAdditionalSubscriptionsSKU()
        {
            return $"{BpsimSku},{TeamCollaborationSku}";
        }

        public override Dictionary<string, string> GetAdditionalSubscriptions()
        {
            return Addons;
        }

        public override bool Licensed
        {
            get
            {
                return base.Licensed;
            }
        }

        public override void SaveActiveDocument()
        {
            // The alert response is overridden so Save runs without prompting. The finally block
            // restores the captured value even when the fallback SaveAs also throws.
            var originalAlertResponceValue = _visioApplication.AlertResponse;
            try
            {
                // Documents whose ReadOnly property reports -1 are left unsaved.
                if (_visioApplication.ActiveDocument != null && _visioApplication.ActiveDocument.ReadOnly != -1)
                {
                    _visioApplication.AlertResponse = 6;
                    _visioApplication.ActiveDocument.Save();
                }
            }
            catch (Exception)
            {    //a document that was created and never saved cannot be saved in place, so save a copy to a temporary folder
                // Builds a new random folder under the temp path, ending in a backslash, so each
                // fallback save lands in its own directory.
                var providerId = $@"{Path.GetTempPath().Trim('\\')}\{Path.GetRandomFileName()}\";
                Directory.CreateDirectory(providerId);
                int majorVersion;
                // Reads the major version from the text before the first dot. "14.0" gives 14,
                // which is below 15, so the copy is saved as .vdx. "16.0" gives .vsd, and a first
                // part that does not parse as a number also gives .vsd.
                var newType = int.TryParse(_visioApplication.Version.Split('.')[0], out majorVersion) && majorVersion < 15 ? ".vdx" : ".vsd";
                _visioApplication.ActiveDocument.SaveAs(providerId + _visioApplication.ActiveDocument.Name + newType);
            }
            finally
            {
                _visioApplication.AlertResponse = originalAlertResponceValue;
            }
        }

        public Application VisioApplication
        {
            get
            {
                return _visioApplication;
            }
            set
            {
                _visioApplication = value;
            }
        }
    }
}
