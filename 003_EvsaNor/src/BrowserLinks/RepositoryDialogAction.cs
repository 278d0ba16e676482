namespace BrowserLinks
{
    using System;

    using System.Threading.Tasks;
    using System.Windows.Forms;

    using ZenvoNia.API;
    using ZenvoNia.Forms;
    using ZenvoNia.Managers;

    using EvsaNor.API;

    internal class RepositoryDialogAction : ZenvoNia.Actions.AbstractClientAction
    {
        private RepositoryDialog dialog;

        public RepositoryDialogAction(CommonBPIServiceClient client)  : base(client) { }

        protected override void InternalRun()
        {
            string filePath = null;
            if (((VisioBpiServiceClient)Client).VisioApplication.ActiveDocument != null)
            {
                string fullOriginal = ((VisioBpiServiceClient)Client).VisioApplication.ActiveDocument.FullName.Replace(@".vdx", @".vsdx");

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
                new Task(() => this.ImportFile(path)).Start();
            }
            catch (Exception e)
            {
                BPIMessageBox.Show(e, false);
            }
        }

        private void ImportFile(string path)
        {
            try
            {
                new BpmnImporter().A(path, null);
                if (!this.dialog.IsDisposed)
                {
                    this.dialog.Close();
                }
            }
            catch (Exception e)
            {
                BPIMessageBox.Show(e, false);
            }
        }
    }
}
