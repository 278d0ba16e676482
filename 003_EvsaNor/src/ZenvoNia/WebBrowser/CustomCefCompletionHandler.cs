/*
 * The completion handler handed to CefCookieManager.FlushStore when the cookies are cleared on
 * sign-out: nothing waits for the flush, so there is nothing to do when it ends.
 */
using Xilium.CefGlue;

namespace ZenvoNia.WebBrowser
{
    public class CustomCefCompletionHandler : CefCompletionHandler
    {
        /// <summary>
        /// Makes a handler that does nothing when the operation ends.
        /// </summary>
        public CustomCefCompletionHandler()
        {
        }

        protected override void OnComplete()
        {
        }
    }
}
