/*
 * Toggles the PAF editor pane for the active Visio document. Run opens the pane with the stored
 * URL and client when the document has none, and closes it otherwise.
 */
using System;
using System.Windows.Forms;
using ZenvoNia.API;
using EvsaNor.API;
using EvsaNor.Forms;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using Application = Microsoft.Office.Interop.Visio.Application;

namespace EvsaNor.BpmnImportExport
{
    public class OpenPafEditorAction
    {
        private String _pafUrl;
        private Application visioApp;
        private CommonGARLATORServiceClient _client;

        public OpenPafEditorAction(Application application, CommonGARLATORServiceClient client, String pafUrl)
        {
            this.visioApp = application;
            _pafUrl = pafUrl;
            this._client = client;
        }

        public void Run()
        {
            if (!PafEditorWindow.HasPafWindow(visioApp.ActiveDocument))
            {
                // The wait cursor shows while the window is fetched and shown. The finally block
                // restores the default cursor even if either step throws.
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    PafEditorWindow pafEditor = PafEditorWindow.GetWindow(visioApp.ActiveDocument, this._pafUrl);
                    pafEditor.Show(this._client);
                }
                finally
                {
                    Cursor.Current = Cursors.Default; 
                }
                
            }
            else
            {
                PafEditorWindow.ClosePafWindow(visioApp.ActiveDocument);
            }
        }
    }
}
