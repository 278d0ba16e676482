/*
 * Configures the CEF runtime used by the embedded browser. Each render process gets a
 * ScriptRegistrationHandler, which registers a JavaScript extension once WebKit is initialised.
 * That extension is built from constant code fragments plus the names of
 * CefBrowserUtils.JavaScriptCallableMethods. Command-line processing adds a proxy switch when
 * ProxyManager reports an address.
 */
namespace ZenvoNia.WebBrowser
{
    using System.Linq;
    using System.Windows.Forms;

    using ZenvoNia.Utils;

    using Xilium.CefGlue;

    public class CustomCefApp : CefApp
    {
        protected override CefRenderProcessHandler GetRenderProcessHandler()
        {
            return new ScriptRegistrationHandler();
        }

        internal sealed class ScriptRegistrationHandler : CefRenderProcessHandler
        {
            protected override void OnWebKitInitialized()
            {
                string extensionName = Constants.JavascriptExtensionName;
                string splitDelimiter = Constants.JavascriptExtensionSplitDelimiter;

                // For methods Foo and Bar this is JavascriptExtensionParams, Foo, the delimiter,
                // Bar, then JavascriptExtensionParams again.
                string parameters = Constants.JavascriptExtensionParams
                                    + string.Join(
                                        splitDelimiter,
                                        CefBrowserUtils.JavaScriptCallableMethods.Select(c => c.Name).ToArray())
                                    + Constants.JavascriptExtensionParams;

                string code = Constants.JavascriptExtensionCode + parameters;

                code += Constants.JavascriptExtensionCodeChanged + Constants.JavascriptExtensionCodeChangedChange;
                code += Constants.JavascriptHasChangesCode;
                code += Constants.JavascriptActivateAfterLink;
                
                // CEF accepts extension registration from this render-process callback, before any
                // page script runs.
                CefRuntime.RegisterExtension(extensionName, code, null);
                base.OnWebKitInitialized();
            }
        }

        protected override void OnBeforeCommandLineProcessing(string processType, CefCommandLine commandLine)
        {
            // No proxy switch is added when the address is null or empty, so CEF keeps its default
            // proxy behaviour.
            if (!string.IsNullOrEmpty(ProxyManager.Instance.getCefAddress()))
            {
                commandLine.AppendSwitch(Constants.CefProxyName, ProxyManager.Instance.getCefAddress());
            }
        }
    }
}
