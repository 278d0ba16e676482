// Stands in for Xilium.CefGlue's CefCommandLine (the embedded Chromium is a renderer, not rebuilt).
using System.Collections.Generic;

namespace Xilium.CefGlue
{
    /// <summary>
    /// The browser process's command line: it keeps the switches appended to it.
    /// </summary>
    public sealed class CefCommandLine
    {
        private readonly Dictionary<string, string> _switches = new Dictionary<string, string>();

        internal CefCommandLine()
        {
        }

        public void AppendSwitch(string name, string value)
        {
            _switches[name] = value;
        }
    }
}
