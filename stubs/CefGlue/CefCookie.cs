// Stands in for Xilium.CefGlue's CefCookie (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    public sealed class CefCookie
    {
        public string Name { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Empty for a host-only cookie.
        /// </summary>
        public string Domain { get; set; }

        public string Path { get; set; }

        public bool Secure { get; set; }

        public bool HttpOnly { get; set; }
    }
}
