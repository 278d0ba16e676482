// Stands in for Xilium.CefGlue.WindowsForms' CefWebClient (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue.WindowsForms
{
    /// <summary>
    /// The client of a <see cref="CefWebBrowser"/>, made with the control it serves.
    /// </summary>
    public class CefWebClient : CefClient
    {
        private readonly CefWebBrowser _core;

        public CefWebClient(CefWebBrowser core)
        {
            _core = core;
        }
    }
}
