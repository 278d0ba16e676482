/*
 * Collects the cookies of a CefCookieManager visit so that they can be sent with a request of the
 * add-in's own: GetCookiesAsString gives them as "name=value; name2=value2". The cookies are ready
 * once the last one has been visited, or at once when there are none to visit.
 */
using System.Collections.Generic;
using System.Linq;
using Xilium.CefGlue;

namespace ZenvoNia.WebBrowser
{
    public class CustomCefCookieVisitor : CefCookieVisitor
    {
        private readonly object _sync = new object();
        private readonly List<CefCookie> _cookies = new List<CefCookie>();
        // Nothing is awaited until a visit says that more cookies are coming.
        private volatile bool _cookiesAreReady = true;

        /// <summary>
        /// Makes a visitor with no cookies collected yet.
        /// </summary>
        public CustomCefCookieVisitor()
        {
        }

        /// <summary>
        /// Whether every cookie of the visit has been collected.
        /// </summary>
        public bool CookiesAreReady
        {
            get { return _cookiesAreReady; }
        }

        /// <summary>
        /// The collected cookies as "name=value; name2=value2", only those named
        /// <paramref name="name"/> unless it is null; empty when there are none.
        /// </summary>
        public string GetCookiesAsString(string name)
        {
            lock (_sync)
            {
                return string.Join("; ", _cookies.Where(c => name == null || c.Name == name)
                                                 .Select(c => c.Name + "=" + c.Value)
                                                 .ToArray());
            }
        }

        protected override bool Visit(CefCookie cookie, int count, int total, out bool delete)
        {
            lock (_sync)
            {
                _cookies.Add(cookie);
            }
            _cookiesAreReady = count >= total - 1;
            delete = false;
            return true;
        }
    }
}
