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

        public void Run()
        {
        }
    }
}
