// Stands in for Xilium.CefGlue's CefMainArgs (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    /// <summary>
    /// The process arguments handed to the runtime; no sub-process reads them here.
    /// </summary>
    public sealed class CefMainArgs
    {
        private readonly string[] _args;

        public CefMainArgs(string[] args)
        {
            _args = args;
        }
    }
}
