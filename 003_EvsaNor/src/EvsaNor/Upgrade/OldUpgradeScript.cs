/*
 * Upgrades a Visio document saved by a version older than 3.9.2000. It may download and unpack
 * support files into the local app data folder, rewrites one old event marker in shape data, then
 * saves a copy and hands it to an external updater process on a background worker. The inUpgrade
 * flag ties these parts together: CallUpgrade sets it, the worker's completion handler clears it,
 * UpgradeTillVersion4 pumps messages until then, and CheckForUpdateAddIn does nothing while it is
 * set.
 */
using System;
using System.Linq;
using System.ComponentModel;
using EvsaNor.Forms;
using Microsoft.Office.Interop.Visio;
using System.IO;
using ZenvoNia;
using System.Windows.Forms;
using ZenvoNia.Forms;
using ZenvoNia.Utils;
using ZenvoNia.WebBrowser;
using Ionic.Zip;
using ZenvoNia.API;
using System.Diagnostics;
using ProcessWindowStyle = System.Diagnostics.ProcessWindowStyle;
using EvsaNor.API;
using EvsaNor.Utils;

namespace EvsaNor.Upgrade
{
    public class OldUpgradeScript
    {
        private CommonGARLATORServiceClient client;
        private Microsoft.Office.Interop.Visio.Application visioApp;

        /// <summary>
        /// Set by CallUpgrade and cleared only in the completed handler. It is read by the wait
        /// loop and by CheckForUpdateAddIn.
        /// </summary>
        private bool inUpgrade;
        private ProgressForm progressForm;
        /// <summary>
        /// Written on the worker thread and shown from the completed handler on the UI thread.
        /// </summary>
        private Exception updateException;

        public OldUpgradeScript(CommonGARLATORServiceClient client)
        {
            this.client = client;
            // The cast throws InvalidCastException for any client that is not a
            // VisioGarlatorServiceClient; the worker relies on the same cast.
            visioApp = ((VisioGarlatorServiceClient)client).VisioApplication;
        }

        /// <summary>
        /// Upgrade a document that is a couple versions old to version 4.0
        /// </summary>
        /// 
        public void UpgradeTillVersion4(Document doc, CommonGARLATORServiceClient client)
        {
            ZenvoNia.Models.Configuration config = ZenvoNia.Models.Configuration.Instance;

            // Is the installed version newer than the document version
            Version docVersion = VisioMacroUtil.GetDocVersion(doc);
            Version addinVersion;
            try
            {
                // If the installed version string cannot be parsed, the version falls back to 0.0.
                addinVersion = new Version(VisioMacroUtil.GetInstalledVersion());
            }
            catch
            {
                addinVersion = new Version();
            }

            // Documents at 3.9.2000 or newer skip everything below. For example, 3.8.1500 compares
            // lower and is upgraded.
            if (docVersion.CompareTo(new Version("3.9.2000")) < 0)
            {
                //prep files
                Version addOutFilesVersion = new Version(6, 2, 9200, 0);
                OldUpdateManager update = new OldUpdateManager();
                update.ProductSKU = "VISIOADDIN";
                update.PartialUpdate = true;
                update.CurrentProductVersion = config.GetAppValue("Version");
                update.Url = config.GetConnectedURL();

                // A missing local app data folder forces the download regardless of the recorded
                // version.
                if (!Directory.Exists(IOUtils.GetLocalAppDataFolder()))
                    update.ForceUpdate = true;

                // The archive is fetched only when forced, or when the offered version differs
                // from the one stored under the user value Upgrade, which defaults to the app's
                // own Version.
                if (update.CheckForUpdate())
                {
                    // Check the previous over with whats available
                    // handle the clean copy
                    if (update.ForceUpdate ||
                        !update.AvailableVersion.Equals(config.GetUserValue("Upgrade", config.GetAppValue("Version"))))
                    {
                        try
                        {
                            string tempLocalFile = Path.GetTempPath();
                            tempLocalFile += "out_files.zip";
                            // The web client reuses the cookie container for the connected URL, so
                            // the download carries the same cookies as the service calls.
                            CookieAwareWebClient webClient = new CookieAwareWebClient(CommonGARLATORServiceClient.GetCookieContainerForUrl(new Uri(config.GetConnectedURL())));
                            webClient.DownloadFile(update.DownloadUrl, tempLocalFile);
                            using (ZipFile zf = new ZipFile(tempLocalFile))
                            {
                                ExtractAllUnder(zf, IOUtils.GetLocalAppDataFolder());
                            }
                            // The version is recorded only after download and extraction succeed,
                            // so a failed attempt is tried again on the next upgrade.
                            config.SetUserValue("Upgrade", update.AvailableVersion);
                        }
                        catch (Exception ex)
                        {
                            // Download or extraction errors are reported but do not stop the shape
                            // conversion and the upgrade below.
                            GARLATORMessageBox.Show(ex, false);
                        }
                    }
                }

                // convert shapes that still carry the old event data to the current formula
                Version fixCustomPropertiesVersion = new Version("3.9.2000");
                if (fixCustomPropertiesVersion.CompareTo(docVersion) > 0)
                {
                    // Visio collections are 1-based, so both loops run from 1 to Count inclusive.
                    for (int p = 1; p <= doc.Pages.Count; p++)
                    {
                        Page page = doc.Pages[p];
                        for (int c = 1; c <= page.Shapes.Count; c++)
                        {
                            Shape pShape = page.Shapes[c];
                            // Only shapes that hold User.bpmn_data locally are examined; inherited
                            // cells are ignored, and a nonzero result means the cell exists.
                            if (pShape.get_CellExistsU("User.bpmn_data", (short)VisExistsFlags.visExistsLocally) != 0)
                            {
                                Cell bpmndatacell = pShape.get_CellsU("User.bpmn_data");
                                if (bpmndatacell.FormulaU.Contains("405993288:1179642350:1111509813:0:405993288:1179642350"))
                                {
                                    // FormulaForceU writes the formula even when the cell is
                                    // guarded.
                                    bpmndatacell.FormulaForceU = "EVENTDEF(\"Signal\")";
                                }
                            }

                        }
                    }
                }

                //run upgrade script
                this.CallUpgrade();

                //hold on till upgrade is done
                while (inUpgrade)
                {
                    // DoEvents keeps this thread pumping messages so that the worker's completed
                    // handler, raised back on this thread, can run and clear inUpgrade. Without it
                    // the loop would never end.
                    System.Windows.Forms.Application.DoEvents();
                }

            }

        }

        /// <summary>
        /// Every entry is resolved to a full path and checked against the target folder before
        /// anything is written, so one escaping entry aborts the whole extraction with
        /// InvalidDataException. A null or empty folder means the current directory.
        /// </summary>
        private static void ExtractAllUnder(ZipFile zf, string folder)
        {
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            // The trailing separator stops a sibling folder from passing the prefix test: C:\App\
            // is not a prefix of C:\AppX\file, while C:\App would be.
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            foreach (ZipEntry entry in zf)
            {
                string target = Path.GetFullPath(Path.Combine(baseDir, entry.FileName));
                if (!target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                    throw new InvalidDataException("Archive entry outside of target folder: " + entry.FileName);
            }
            // Existing files are overwritten without prompting.
            zf.ExtractAll(folder, ExtractExistingFileAction.OverwriteSilently);
        }

        public void CallUpgrade()
        {
            inUpgrade = true;
            // A total of zero gives a marquee bar. The constructor shows only forms with more than
            // five steps, so Show must be called here.
            progressForm = new ProgressForm(0, "Upgrading Visio Repository items");
            progressForm.ProgressHappened(visioApp.ActiveDocument.Name);
            progressForm.Show();

            System.ComponentModel.BackgroundWorker bwUpdate = new System.ComponentModel.BackgroundWorker();
            bwUpdate.DoWork += new System.ComponentModel.DoWorkEventHandler(bwUpdate_DoWork);
            bwUpdate.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bwUpdate_RunWorkerCompleted);
            // Returns at once; completion is signalled only through the completed handler and
            // inUpgrade.
            bwUpdate.RunWorkerAsync();
        }

        private void bwUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.Upgrade(((VisioGarlatorServiceClient)client).VisioApplication.ActiveDocument);
            }
            catch (Exception ex)
            {
                updateException = ex;
            }
        }

        private void bwUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The form is closed before the flag is cleared, so the wait loop ends with the dialog
            // already gone.
            progressForm.Close();
            inUpgrade = false;
            if (updateException != null)
            {
                GARLATORMessageBox.Show(updateException, false);
            }
        }

        private void Upgrade(Document doc)
        {
            // Document event hooks stay detached while the document is saved, copied and closed.
            // They are reattached before the updated file is opened.
            VisioMacroUtil.UnregisterDocumentListener(visioApp);
            FileInfo fileInfo = new FileInfo(doc.FullName);
            fileInfo.IsReadOnly = false;
            // Splits the full path at the last backslash, so C:\Docs\a.vsd gives folder C:\Docs
            // and name a.vsd. A path without a backslash makes LastIndexOf return -1, and
            // Substring then throws.
            string folderPath = doc.FullName.Substring(0, doc.FullName.LastIndexOf('\\'));
            string fileName = doc.FullName.Substring(doc.FullName.LastIndexOf('\\') + 1);
            string tempfileName = doc.FullName;

            // we have to turn off the save warning dialog
            Int16 prev = doc.Application.AlertResponse;
            // Alerts are answered automatically with this response code during the save. The
            // finally block restores the previous setting even if the save throws.
            doc.Application.AlertResponse = 6;
            try
            {
                doc.SaveAsEx(folderPath + "\\GARLATOROldUpdate.vsd", (short)VisOpenSaveArgs.visSaveAsWS);
            }
            finally
            {
                doc.Application.AlertResponse = prev;
            }

            // Overwrites any .tmp left by an earlier run.
            File.Copy(doc.FullName, folderPath + "\\GARLATOROldUpdate.tmp", true);
            string arguments = "\"" + IOUtils.GetLocalAppDataFolder() + "\\EvsaNor.exe\" ";

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = "LordeTorUpdate.exe";
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // The updater gets the quoted add-in executable path, the quoted folder, the base name
            // GARLATOROldUpdate and two fixed arguments. WaitForExit blocks this worker thread
            // until the updater finishes.
            startInfo.Arguments = arguments + "\"" + folderPath + "\" GARLATOROldUpdate 5440 VISIOADDIN";
            startInfo.WorkingDirectory = IOUtils.GetLocalAppDataFolder();
            Process process = new Process();
            process.StartInfo = startInfo;
            process.Start();
            process.WaitForExit();
            process.Dispose();

            // remove the original file if it exists because the script cant write over an existing file
            if (fileName.Equals("Software_Development_Processes_BPMN1.0.vsd", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    // Any delete error is swallowed so the upgrade can continue.
                    File.Delete(folderPath + "\\Process-Intensive-Application-BPMN1.0.vsd");
                }
                catch (Exception) { }
            }
            doc.Close();

            // renable the add-ins registration hooks
            VisioMacroUtil.RegisterDocumentListener(visioApp);

            // open the script created doc
            Process.Start(folderPath + "\\GARLATOROldUpdate.tmp");
        }

        public void CheckForUpdateAddIn()
        {
            // Does nothing while an upgrade is running.
            if (!inUpgrade)
            {
                // launch the configured updater for the add-in
                try
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    // The program and its arguments come from the OutputDir and OutputDirArgs app
                    // values, and the process is started without waiting for it.
                    startInfo.FileName = ZenvoNia.Models.Configuration.Instance.GetAppValue("OutputDir");
                    startInfo.Arguments = ZenvoNia.Models.Configuration.Instance.GetAppValue("OutputDirArgs");

                    Process process = new Process();
                    process.StartInfo = startInfo;
                    process.Start();
                }
                catch (Exception e)
                {
                    // Launch failures, such as an empty or missing program path, are shown to the
                    // user rather than thrown.
                    GARLATORMessageBox.Show("Could not launch update", e);
                }
            }
        }
    }
}
