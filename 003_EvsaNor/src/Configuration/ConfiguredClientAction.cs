/*
 * Configuration action that passes its client, configuration and enabled flag, plus three fixed
 * StringDecoder values, on to BaseConfigurationAction.
 */
using ZenvoNia.API;
using BrowserLinks;
using App.Text;

namespace Configuration
{
    internal class ConfiguredClientAction : BaseConfigurationAction
    {
        public ConfiguredClientAction(CommonGARLATORServiceClient client, ZenvoNia.Models.Configuration configuration, bool enabled)
            : base(client, configuration, enabled, StringDecoder.dt(), StringDecoder.dT(), StringDecoder.uG())
        {
        }
    }
}
