// Stands in for Xilium.CefGlue's CefCookieManager (the embedded Chromium is a renderer, not rebuilt).
using System;
using System.Collections.Generic;

namespace Xilium.CefGlue
{
    /// <summary>
    /// The browser's cookie store, kept in memory. A cookie set for a URL belongs to its Domain (or,
    /// when that is empty, to the URL's host only) and to its Path (or "/"); a URL sees the cookies
    /// whose domain and path match it, and the secure ones only over https.
    /// </summary>
    public sealed class CefCookieManager
    {
        private static readonly CefCookieManager _global = new CefCookieManager();

        private readonly object _sync = new object();
        private readonly List<StoredCookie> _cookies = new List<StoredCookie>();

        private CefCookieManager()
        {
        }

        public static CefCookieManager Global
        {
            get { return _global; }
        }

        /// <summary>
        /// Nothing is written to disk, so the path is not used.
        /// </summary>
        public bool SetStoragePath(string path, bool persistSessionCookies)
        {
            return true;
        }

        /// <summary>
        /// Stores the cookie for the URL, replacing the one with the same name, domain and path.
        /// Returns false when the URL is not an absolute one.
        /// </summary>
        public bool SetCookie(string url, CefCookie cookie)
        {
            Uri uri;
            if (cookie == null || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return false;
            }

            var stored = new StoredCookie(uri, cookie);
            lock (_sync)
            {
                _cookies.RemoveAll(c => c.SameAs(stored));
                _cookies.Add(stored);
            }
            return true;
        }

        /// <summary>
        /// Hands the visitor, one by one, the cookies the URL sees (HttpOnly ones only when asked
        /// for), removing those the visitor marks for deletion.
        /// </summary>
        public bool VisitUrlCookies(string url, bool includeHttpOnly, CefCookieVisitor visitor)
        {
            Uri uri;
            if (visitor == null || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return false;
            }

            List<StoredCookie> matching;
            lock (_sync)
            {
                matching = _cookies.FindAll(c => c.Matches(uri) && (includeHttpOnly || !c.Cookie.HttpOnly));
            }

            for (int i = 0; i < matching.Count; i++)
            {
                bool delete;
                bool goOn = visitor.VisitCookie(matching[i].Copy(), i, matching.Count, out delete);
                if (delete)
                {
                    lock (_sync)
                    {
                        _cookies.Remove(matching[i]);
                    }
                }
                if (!goOn)
                {
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Removes the cookies the URL sees, or every cookie when the URL is empty, keeping to those
        /// named <paramref name="cookieName"/> unless it is empty.
        /// </summary>
        public bool DeleteCookies(string url, string cookieName)
        {
            Uri uri = null;
            if (!string.IsNullOrEmpty(url) && !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return false;
            }

            lock (_sync)
            {
                _cookies.RemoveAll(c => (uri == null || c.Matches(uri))
                                        && (string.IsNullOrEmpty(cookieName) || c.Cookie.Name == cookieName));
            }
            return true;
        }

        /// <summary>
        /// Nothing is written to disk: the handler is told at once that the store is flushed.
        /// </summary>
        public bool FlushStore(CefCompletionHandler handler)
        {
            if (handler != null)
            {
                handler.Complete();
            }
            return true;
        }

        private sealed class StoredCookie
        {
            private readonly string _domain;
            private readonly bool _hostOnly;

            public StoredCookie(Uri uri, CefCookie cookie)
            {
                _hostOnly = string.IsNullOrEmpty(cookie.Domain);
                _domain = (_hostOnly ? uri.Host : cookie.Domain.TrimStart('.')).ToLowerInvariant();
                Cookie = CopyOf(cookie);
                if (string.IsNullOrEmpty(Cookie.Path))
                {
                    Cookie.Path = "/";
                }
            }

            public CefCookie Cookie { get; private set; }

            public bool SameAs(StoredCookie other)
            {
                return _domain == other._domain && _hostOnly == other._hostOnly
                       && Cookie.Name == other.Cookie.Name && Cookie.Path == other.Cookie.Path;
            }

            public bool Matches(Uri uri)
            {
                string host = uri.Host.ToLowerInvariant();
                bool domainMatches = host == _domain || (!_hostOnly && host.EndsWith("." + _domain, StringComparison.Ordinal));
                string path = uri.AbsolutePath;
                bool pathMatches = path.StartsWith(Cookie.Path, StringComparison.Ordinal)
                                   && (path.Length == Cookie.Path.Length || Cookie.Path.EndsWith("/") || path[Cookie.Path.Length] == '/');
                bool schemeMatches = !Cookie.Secure || uri.Scheme == Uri.UriSchemeHttps;
                return domainMatches && pathMatches && schemeMatches;
            }

            public CefCookie Copy()
            {
                return CopyOf(Cookie);
            }

            private static CefCookie CopyOf(CefCookie cookie)
            {
                return new CefCookie
                {
                    Name = cookie.Name,
                    Value = cookie.Value,
                    Domain = cookie.Domain,
                    Path = cookie.Path,
                    Secure = cookie.Secure,
                    HttpOnly = cookie.HttpOnly
                };
            }
        }
    }
}
