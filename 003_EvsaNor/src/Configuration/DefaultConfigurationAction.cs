/*
 * Ties BaseConfigurationAction to a single feature by passing the MNU_DISABLE_BPMN message as the
 * action name, with the main menu and the comment ribbon as the logged origin.
 */
using ZenvoNia.API;
using ZenvoNia.Actions;
using ZenvoNia.Models;
using Microsoft.Office.Interop.Visio;
using System.Windows.Forms;
using EvsaNor.CustomProperties;
using EvsaNor.Actions;
using BrowserLinks;

namespace Configuration
{
    class DefaultConfigurationAction : BaseConfigurationAction
    {
        public DefaultConfigurationAction(CommonGARLATORServiceClient client, ZenvoNia.Models.Configuration configuration, bool showlogin) :
            base(client, configuration, showlogin, USER_MESSAGES.MNU_DISABLE_BPMN, AddonMenus.MAIN_MENU, AddonMenus.RIBBON_COMMENT)
        {
        }
    }
}
