using System;
using ZenvoNia.Actions;
using ZenvoNia.API;
using ZenvoNia.Models;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;

namespace BrowserLinks
{
    abstract class BaseConfigurationAction : ZenvoNia.Actions.AbstractClientAction
    {
        private ZenvoNia.Models.Configuration configuration;
        private bool showLogin;
        private string actionName;
        private string menu;
        private string ribbon;
        public BaseConfigurationAction(CommonGARLATORServiceClient client, ZenvoNia.Models.Configuration configuration, bool showlogin, string actionName, string menu, string ribbon) :
            base(client)
        {
            this.configuration = configuration;
            this.showLogin = showlogin;
            this.actionName = actionName;
            this.menu = menu;
            this.ribbon = ribbon;
        }

        private void Disable(string str)
        {
            if (str.StartsWith("Save"))
            {
                Client.GetUserInfo(true);
            }
        }
    }
}
