/*
 * A CEF task that deletes cookies in the global cookie manager, passing one decoded string as both
 * URL and cookie name.
 */
using Xilium.CefGlue;
using App.Text;

namespace BpmnVisioMapping
{
    class ClearCookiesTask : CefTask
    {
        protected override void Execute()
        {
            CefCookieManager.Global.DeleteCookies(StringDecoder.DecodedString110(), StringDecoder.DecodedString110());
        }
    }
}
