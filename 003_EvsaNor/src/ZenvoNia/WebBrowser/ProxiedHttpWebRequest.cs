using System.Net;
using ZenvoNia.API;

namespace ZenvoNia.WebBrowser
{
    /// <summary>
    /// A request to the service that goes through the user's proxy and carries the browser's
    /// cookies both ways: the embedded browser's cookies go out with it, and the cookies the
    /// service sets come back in the response.
    /// </summary>
    public class ProxiedHttpWebRequest
    {
        private readonly HttpWebRequest _request;

        public ProxiedHttpWebRequest(CommonGARLATORServiceClient client, HttpWebRequest request)
        {
            _request = request;
            _request.CookieContainer = CommonGARLATORServiceClient.GetCookieContainerForUrl(request.RequestUri);
        }

        public HttpWebRequest ProxiedRequest
        {
            get { return _request; }
        }

        public HttpWebResponse GetResponse()
        {
            return (HttpWebResponse)_request.GetResponse();
        }
    }
}
