// Stands in for Xilium.CefGlue's CefCookieVisitor (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    /// <summary>
    /// Receives the cookies of a <see cref="CefCookieManager"/> visit, one call per cookie.
    /// </summary>
    public abstract class CefCookieVisitor
    {
        /// <summary>
        /// <paramref name="count"/> is the cookie's index among the <paramref name="total"/> visited.
        /// Set <paramref name="delete"/> to remove the cookie; return false to end the visit.
        /// </summary>
        protected abstract bool Visit(CefCookie cookie, int count, int total, out bool delete);

        internal bool VisitCookie(CefCookie cookie, int count, int total, out bool delete)
        {
            return Visit(cookie, count, total, out delete);
        }
    }
}
