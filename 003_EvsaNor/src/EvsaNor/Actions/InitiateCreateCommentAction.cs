/*
 * Starts or cancels comment creation in Visio, for users with the notation package subscription
 * only. Without that subscription it runs the default configuration action, refreshes the toolbar
 * and stops before any logging or comment work. Otherwise it logs the request and asks the shared
 * comment manager singleton to create or cancel a comment.
 */
using ZenvoNia.API;
using ZenvoNia.Actions;
using ZenvoNia.Forms;
using ZenvoNia.Models;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Actions
{
    public class InitiateCreateCommentAction : AbstractClientAction
    {
        public InitiateCreateCommentAction(CommonGARLATORServiceClient client) : base(client)
        {

        }

        // Abstract method from AbstractClientAction
        protected override void InternalRun()
        {
            if (!Client.UserInfo.HasSubscription(GarlatorSubscriptionPackageTypes.NOTATIONPACKAGE))
            {
                global::Configuration.DefaultConfigurationAction configurationAction = new global::Configuration.DefaultConfigurationAction(Client, ZenvoNia.Models.Configuration.Instance, false);
                configurationAction.Run();
                // Refreshes the toolbar after the configuration action has run, then returns
                // without touching the comment manager.
                Client.Product.InvalidateToolbar();
                return; // actions not authorized
            }


            Client.LogMessage(new[]
                                              {
                                                  LoggingConstants.SYSTEM_CATEGORY,
                                                  LoggingConstants.ADD_COMMENT
                                              },
                                              new[]
                                                  {
                                                      // Message
                                                      LoggingConstants.INFO_LOG,

                                                      // Additional Info
                                                      LoggingConstants.REQUEST_TO_ADD_COMMENT
                                                  });

            // If the user is already in comment creation, cancelling should tear down the process
            if (VisioCommentManager.Instance.IsInCreationMode)
            {
                // A second call while creation is in progress cancels it instead of starting
                // another, so the same command acts as a toggle.
                VisioCommentManager.Instance.CancelCreateComment();
                return;
            }

            VisioCommentManager.Instance.InitiateCreateComment();
        }
    }
}
