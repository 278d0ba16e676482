/*
 * Brings documents made by older add-in versions forward. UpgradeTillVersion4 acts only on
 * documents older than a string-table version. It may download and unpack an update package into
 * the local app-data folder and blanks a matching cell formula on older documents. Then it calls
 * CallUpgrade and pumps messages until the background work ends. CallUpgrade and its
 * BackgroundWorker share upgradeRunning, progressForm and upgradeError across threads.
 * UpgradeDocument saves a copy, runs an external converter on it, closes the document and opens
 * the converted file, with the document listener detached meanwhile.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using App.Text;
using ZenvoNia;
using ZenvoNia.API;
using ZenvoNia.Forms;
using ZenvoNia.Models;
using ZenvoNia.Utils;
using ZenvoNia.WebBrowser;
using EvsaNor.API;
using EvsaNor.Forms;
using EvsaNor.Utils;
using Ionic.Zip;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Upgrade
{
    /// <summary>
    /// Upgrades documents created with old versions of the add-in.
    /// </summary>
    [ComVisible(true)]
    public class OldUpgradeScript
    {
        private CommonGARLATORServiceClient client;
        private VisioApplication2 application;
        /// <summary>
        /// Set by CallUpgrade and cleared by the completion handler; UpgradeTillVersion4 spins on
        /// it, and CheckForUpdateAddIn does nothing while it is true.
        /// </summary>
        private bool upgradeRunning;
        private ProgressForm progressForm;
        /// <summary>
        /// Written on the worker thread and read by the completion handler on the thread that
        /// started the worker.
        /// </summary>
        private Exception upgradeError;

        /// <summary>
        /// Casts the client to VisioGarlatorServiceClient, so any other subtype fails here with
        /// InvalidCastException.
        /// </summary>
        public OldUpgradeScript(CommonGARLATORServiceClient client)
        {
            this.client = client;
            application = ((VisioGarlatorServiceClient)client).VisioApplication;
        }

        /// <summary>
        /// Updates the local add-in files if needed, patches old formulas and converts the document.
        /// </summary>
        public void UpgradeTillVersion4(Document doc, CommonGARLATORServiceClient client)
        {
            Configuration configuration = Configuration.Instance;
            Version docVersion = VisioMacroUtil.GetDocVersion(doc);
            Version installedVersion = new Version(VisioMacroUtil.GetInstalledVersion());
            // Everything below, conversion included, runs only for documents older than this
            // threshold; newer documents return with no effect.
            if (docVersion.CompareTo(new Version(StringTable.GetString1107())) < 0)
            {
                OldUpdateManager updateManager = new OldUpdateManager();
                updateManager.ProductSKU = StringTable.GetString1108();
                updateManager.PartialUpdate = true;
                updateManager.CurrentProductVersion = configuration.GetAppValue(StringTable.GetString2());
                updateManager.Url = configuration.GetConnectedURL();
                // A missing app-data folder forces the download even when the recorded version
                // already matches.
                if (!Directory.Exists(IOUtils.GetLocalAppDataFolder()))
                {
                    updateManager.ForceUpdate = true;
                }
                if (updateManager.CheckForUpdate())
                {
                    // Downloads when forced or when the available version differs from the one
                    // recorded in user settings, which defaults to the app's own version when
                    // nothing is recorded.
                    if (updateManager.ForceUpdate || !updateManager.AvailableVersion.Equals(configuration.GetUserValue(StringTable.GetString1109(), configuration.GetAppValue(StringTable.GetString2()))))
                    {
                        try
                        {
                            // The package goes to a fixed name in the temp folder, so each
                            // download overwrites the previous file.
                            string zipPath = System.IO.Path.GetTempPath();
                            zipPath += StringTable.GetString1110();
                            CookieAwareWebClient webClient = new CookieAwareWebClient(CommonGARLATORServiceClient.GetCookieContainerForUrl(new Uri(configuration.GetConnectedURL())));
                            webClient.DownloadFile(updateManager.DownloadUrl, zipPath);
                            using (ZipFile zip = new ZipFile(zipPath))
                            {
                                zip.ExtractAll(IOUtils.GetLocalAppDataFolder(), ExtractExistingFileAction.OverwriteSilently);
                            }
                            // Records the version only after extraction succeeds, so a failed
                            // download is attempted again on the next call.
                            configuration.SetUserValue(StringTable.GetString1109(), updateManager.AvailableVersion);
                        }
                        catch (Exception ex)
                        {
                            // The error is shown and swallowed; the formula patch and conversion
                            // below still run.
                            GARLATORMessageBox.Show(ex, false);
                        }
                    }
                }
                // A second, separate threshold: only documents older than this one get the formula
                // patch.
                if (new Version(StringTable.GetString1111()).CompareTo(docVersion) > 0)
                {
                    // Visio collections are 1-based, so both loops run from 1 through Count; only
                    // the top-level shapes of each page are visited, not shapes inside groups.
                    for (int i = 1; i <= doc.Pages.Count; i++)
                    {
                        Page page = doc.Pages[i];
                        for (int k = 1; k <= page.Shapes.Count; k++)
                        {
                            Shape shape = page.Shapes[k];
                            // A nonzero second argument counts only a cell that exists locally on
                            // the shape, not one inherited from a master.
                            if (shape.get_CellExistsU(StringTable.GetString1112(), 1) != 0)
                            {
                                Cell cell = shape.get_CellsU(StringTable.GetString1112());
                                if (cell.FormulaU.Contains(StringTable.GetString1113()))
                                {
                                    // FormulaForceU writes even when the cell's formula is
                                    // guarded.
                                    cell.FormulaForceU = StringTable.GetString9();
                                }
                            }
                        }
                    }
                }
                CallUpgrade();
                // DoEvents keeps this thread processing messages so the progress form paints and
                // RunWorkerCompleted, posted back to this thread, can clear the flag that ends the
                // loop.
                while (upgradeRunning)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Converts the active document in the background while showing a progress form.
        /// </summary>
        public void CallUpgrade()
        {
            upgradeRunning = true;
            // A total of 0 gives a marquee bar and keeps the constructor from showing the form,
            // which is why Show is called explicitly below.
            progressForm = new ProgressForm(0, StringTable.GetString1114());
            // The message line shows the active document's name.
            progressForm.ProgressHappened(application.ActiveDocument.Name);
            progressForm.Show();
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(this.Worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.Worker_RunWorkerCompleted);
            worker.RunWorkerAsync();
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Converts whatever document is active when the worker runs, read through the
                // client's application on the worker thread.
                UpgradeDocument(((VisioGarlatorServiceClient)client).VisioApplication.ActiveDocument);
            }
            catch (Exception ex)
            {
                // Stores the exception instead of rethrowing, so the completion handler can show
                // it.
                upgradeError = ex;
            }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressForm.Close();
            upgradeRunning = false;
            if (upgradeError != null)
            {
                GARLATORMessageBox.Show(upgradeError, false);
            }
        }

        private void UpgradeDocument(Document document)
        {
            // The document listener stays detached while the file is saved, converted and closed,
            // and is reattached only after Close.
            VisioMacroUtil.UnregisterDocumentListener(application);
            new FileInfo(document.FullName).IsReadOnly = false;
            // Splits at the last occurrence of a string-table separator: basePath excludes it and
            // extension starts just after it; a path without it makes LastIndexOf return -1 and
            // Substring throw.
            string basePath = document.FullName.Substring(0, document.FullName.LastIndexOf(StringTable.GetString74()));
            string extension = document.FullName.Substring(document.FullName.LastIndexOf(StringTable.GetString74()) + 1);
            // The previous alert response is restored in finally, so a failed save does not leave
            // alerts auto-answered.
            short alertResponse = document.Application.AlertResponse;
            // answer every alert with "Yes"
            document.Application.AlertResponse = 6;
            try
            {
                document.SaveAsEx(basePath + StringTable.GetString1115(), (short)VisOpenSaveArgs.visSaveAsWS);
            }
            finally
            {
                document.Application.AlertResponse = alertResponse;
            }
            // After SaveAsEx the document's FullName is the new path, so this copies the freshly
            // saved file, not the original, and replaces any existing copy.
            File.Copy(document.FullName, basePath + StringTable.GetString1116(), true);
            // Points into the app-data folder, where UpgradeTillVersion4 may have just extracted
            // the update package.
            string converterPath = StringTable.GetString87() + IOUtils.GetLocalAppDataFolder() + StringTable.GetString1117();
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = StringTable.GetString1118();
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.Arguments = StringTable.GetString1119() + converterPath + StringTable.GetString1120() + basePath + StringTable.GetString1121();
            startInfo.WorkingDirectory = IOUtils.GetLocalAppDataFolder();
            Process process = new Process();
            process.StartInfo = startInfo;
            // Blocks the worker thread until the converter exits; the exit code is not read, so
            // the steps below run whatever the result.
            process.Start();
            process.WaitForExit();
            process.Dispose();
            // For one extension only, a derived file is deleted, and any exception from the delete
            // is ignored.
            if (extension.Equals(StringTable.GetString1122(), StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    File.Delete(basePath + StringTable.GetString1123());
                }
                catch (Exception)
                {
                }
            }
            document.Close();
            VisioMacroUtil.RegisterDocumentListener(application);
            // Opens the copied file through the shell's default handler for its type.
            Process.Start(basePath + StringTable.GetString1116());
        }

        /// <summary>
        /// Starts the configured add-in updater unless an upgrade is running.
        /// </summary>
        public void CheckForUpdateAddIn()
        {
            // While a conversion is running, the call returns without starting anything.
            if (!upgradeRunning)
            {
                try
                {
                    // Program and arguments both come from app configuration; a failure to start
                    // is shown with a string-table message rather than thrown.
                    Process.Start(new ProcessStartInfo
                    {
                        FileName = Configuration.Instance.GetAppValue(StringTable.GetString1124()),
                        Arguments = Configuration.Instance.GetAppValue(StringTable.GetString1125())
                    });
                }
                catch (Exception ex)
                {
                    GARLATORMessageBox.Show(StringTable.GetString1126(), ex);
                }
            }
        }
    }
}
