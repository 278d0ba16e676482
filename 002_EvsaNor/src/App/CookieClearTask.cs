/*
 * CEF task that deletes cookies through the global cookie manager when CEF executes it.
 */
using App.Text;
using Xilium.CefGlue;

namespace App
{
    internal class CookieClearTask : CefTask
    {
        protected override void Execute()
        {
            CefCookieManager.Global.DeleteCookies(StringTable.GetString9(), StringTable.GetString9());
        }
    }
}
