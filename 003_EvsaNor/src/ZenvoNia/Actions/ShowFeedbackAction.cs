// The add-in's own ZenvoNia.Actions.ShowFeedbackAction (missing from the tree), written from its caller VisioRibbon.
using ZenvoNia.API;
using ZenvoNia.Forms;

namespace ZenvoNia.Actions
{
    /// <summary>
    /// Shows the feedback form, which sends the user's message (with a screenshot and the current
    /// drawing when the user leaves them checked) to the service.
    /// </summary>
    public class ShowFeedbackAction : AbstractClientAction
    {
        public ShowFeedbackAction(CommonGARLATORServiceClient client) : base(client) { }

        protected override void InternalRun()
        {
            using (FeedbackForm form = new FeedbackForm(Client, null, null))
            {
                form.ShowDialog(this);
            }
        }
    }
}
