using ZenvoNia.API;

namespace ZenvoNia.Actions
{
    /// <summary>
    /// Signs the user in: first with the session the browser already holds, then, when asked to,
    /// through the service's sign-in window. A signed-in user without a licence is offered the
    /// trial once.
    /// </summary>
    public class AutoLoginAction : AbstractClientAction
    {
        private readonly bool _showLoginWindow;
        private bool _trialOffered;

        public AutoLoginAction(CommonGARLATORServiceClient client, bool showLoginWindow) : base(client)
        {
            _showLoginWindow = showLoginWindow;
        }

        protected override void InternalRun()
        {
            if (Client.GetUserInfo(true) != null)
            {
                OfferTrial();
            }
            else if (_showLoginWindow)
            {
                Client.Login(this, this, null);
            }
        }

        public override void OnLoginComplete(bool loggedIn)
        {
            base.OnLoginComplete(loggedIn);
            if (loggedIn)
            {
                OfferTrial();
            }
        }

        private void OfferTrial()
        {
            if (_showLoginWindow && !_trialOffered && !Client.Product.Licensed)
            {
                _trialOffered = true;
                Client.StartTrial(this, this);
            }
        }
    }
}
