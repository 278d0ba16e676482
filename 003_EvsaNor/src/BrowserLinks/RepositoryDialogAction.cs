/*
 * Opens the repository dialog and imports the file the user picks. InternalRun looks up a stored
 * repository path for the active document and opens a RepositoryDialog with it. It subscribes
 * HandleFileChosen, which starts ImportFile on a task. ImportFile runs the BpmnImporter and then
 * closes the dialog on its own UI thread. Errors raised while starting or running the import are
 * shown in a GARLATORMessageBox.
 */
namespace BrowserLinks
{
    using System;

    using System.Threading.Tasks;
    using System.Windows.Forms;

    using ZenvoNia.API;
    using ZenvoNia.Forms;
    using EvsaNor.Managers;

    using EvsaNor.API;

    using BpmnImport;

    internal class RepositoryDialogAction : ZenvoNia.Actions.AbstractClientAction
    {
        private RepositoryDialog dialog;

        public RepositoryDialogAction(CommonGARLATORServiceClient client)  : base(client) { }

        protected override void InternalRun()
        {
            // Stays null when there is no active document or no descriptor for it, and the dialog
            // gets no preset path.
            string filePath = null;
            if (((VisioGarlatorServiceClient)Client).VisioApplication.ActiveDocument != null)
            {
                // A document opened as "C:\m\a.vdx" is looked up as "C:\m\a.vsdx", matching
                // descriptors stored under the .vsdx name.
                string fullOriginal = ((VisioGarlatorServiceClient)Client).VisioApplication.ActiveDocument.FullName.Replace(@".vdx", @".vsdx");

                if (RepositoryManager.Instance.ModelDescriptors.ContainsKey(fullOriginal))
                {
                    filePath = RepositoryManager.Instance.ModelDescriptors[fullOriginal];
                }
            }

            this.dialog = new ZenvoNia.Forms.RepositoryDialog(Client.Product, false, filePath);
            this.dialog.OnFileChosen += new ZenvoNia.Forms.RepositoryDialog.FileChosenHandler(this.HandleFileChosen);
            this.dialog.Show(this);
        }

        private void HandleFileChosen(string fileName, string path)
        {
            try
            {
                // Exceptions thrown inside ImportFile are caught there; this catch only covers
                // creating and starting the task.
                new Task(() => this.ImportFile(path)).Start();
            }
            catch (Exception e)
            {
                GARLATORMessageBox.Show(e, false);
            }
        }

        private void ImportFile(string path)
        {
            try
            {
                new BpmnImporter().A(path, null);
                if (!this.dialog.IsDisposed)
                {
                    // The import runs off the UI thread, so the close is marshalled through
                    // Invoke, and IsDisposed is checked again because the dialog may close before
                    // the delegate runs.
                    this.dialog.Invoke(new Action(() =>
                    {
                        if (!this.dialog.IsDisposed)
                        {
                            this.dialog.Close();
                        }
                    }));
                }
            }
            catch (Exception e)
            {
                GARLATORMessageBox.Show(e, false);
            }
        }
    }
}
