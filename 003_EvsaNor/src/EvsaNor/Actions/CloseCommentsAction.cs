using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Actions
{
    public class CloseCommentsAction
    {
        private Application application;

        public CloseCommentsAction(Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// Closes the comments pane of the active document.
        /// </summary>
        public void Run()
        {
            EvsaNor.Forms.CommentsWindow.CloseCommentsWindow(application.ActiveDocument);
        }
    }
}
