/*
 * Toggles the PAF editor window for the active Visio document. When no window exists, Run opens
 * one with the stored URL and service client; otherwise it closes the existing one.
 */
using Microsoft.Office.Interop.Visio;
using ZenvoNia.API;
using EvsaNor.Forms;

namespace EvsaNor.BpmnImportExport
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class OpenPafEditorAction
    {
        private string _pafUrl;
        private Microsoft.Office.Interop.Visio.VisioApplication2 _visioApplication;
        private CommonGARLATORServiceClient _client;
        public OpenPafEditorAction(VisioApplication2 application, CommonGARLATORServiceClient client, string pafUrl)
        {
            _visioApplication = application;
            _pafUrl = pafUrl;
            _client = client;
        }

        public void Run()
        {
            if (!PafEditorWindow.HasPafWindow(_visioApplication.ActiveDocument))
            {
                // The wait cursor covers both the window lookup and Show, and the finally block
                // restores the default cursor even if either call throws.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                try
                {
                    PafEditorWindow h = PafEditorWindow.GetWindow(_visioApplication.ActiveDocument, _pafUrl);

                    h.Show(_client);
                }finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
            else
            {
                // Because an existing window is closed here, repeated calls alternate between
                // opening and closing.
                PafEditorWindow.ClosePafWindow(_visioApplication.ActiveDocument);
            }
        }
    }
}
