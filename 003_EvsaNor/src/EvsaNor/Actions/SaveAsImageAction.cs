/*
 * Lets the user pick a file name and exports the active Visio document's pages as images with the
 * given extension. A single-page document is exported to the chosen file. With several pages, each
 * page goes to its own file named after the page. Export turns one known path error into a message
 * box and rethrows other failures.
 */
using ZenvoNia.Forms;
using EvsaNor.API;
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;
using EvsaNor.Utils;
using ZenvoNia.Actions;
using App.Text;

namespace EvsaNor.Actions
{
    public class SaveAsImageAction : AbstractClientAction
    {
        private String extension;

        public SaveAsImageAction(VisioGarlatorServiceClient client, String extension) : base(client)
        {
            this.extension = extension;
        }

        protected override void InternalRun()
        {
            VisioGarlatorServiceClient visioclient = (VisioGarlatorServiceClient)Client;

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.AddExtension = true;
            // The filter shows the extension in upper case and lists files ending in it.
            dialog.Filter = extension.ToUpper() + " files (*." + extension + StringDecoder.TM();
            dialog.FilterIndex = 1;

            if (dialog.ShowDialog() == DialogResult.OK)  // The user clicked 'Save'
            {
                if (visioclient.VisioApplication.ActiveDocument.Pages.Count > 1)
                {
                    // Strips "." plus the extension from the chosen name. Example: "out\map.png"
                    // with "png" gives "out\map", and page "Lane 1" then becomes "out\map-Lane
                    // 1.png".
                    String nameWoExt = dialog.FileName.Substring(0, dialog.FileName.Length - extension.Length - 1);
                    for (int i = 1; i <= visioclient.VisioApplication.ActiveDocument.Pages.Count; i++)
                    {
                        string pageName = visioclient.VisioApplication.ActiveDocument.Pages[i].Name;

                        // Each invalid file-name character is replaced with "_" by splitting the
                        // name on those characters and joining the pieces.
                        if (!String.IsNullOrEmpty(pageName) && pageName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                        {
                            pageName = String.Join("_", pageName.Split(System.IO.Path.GetInvalidFileNameChars()));
                        }

                        if (String.IsNullOrEmpty(pageName))
                        {
                            // Nameless pages use their 1-based index, so page 3 becomes "(3)".
                            pageName = "(" + i + ")";
                        }
                        else
                        {
                            // A name made only of spaces trims to empty, giving a file such as
                            // "map-.png".
                            pageName = pageName.Trim();
                        }

                        var newName = nameWoExt + "-" + pageName + "." + extension;
                        Export(visioclient.VisioApplication.ActiveDocument.Pages[i], newName);
                    }
                }
                else
                {
                    Export(visioclient.VisioApplication.ActiveDocument.Pages[1], dialog.FileName);
                }
            }

        }

        private void Export(Page page, String fileName)
        {
            try
            {
                page.Export(fileName);
            }
            catch (Exception e)
            {
                // check that the error is due to the incorrect path
                if (e.Message.Contains("Arguments are incorrect") ||
                    (e.InnerException != null && e.InnerException.Message.Contains("Arguments are incorrect")))
                {
                    // The message is shown and the method returns normally, so with several pages
                    // the loop goes on to the next page.
                    GARLATORMessageBox.Show("This is likely because the selected folder is read-only. Please check the permissions and try again.", false);
                }
                else
                {
                    throw;
                }
            }
        }
    }
}
