using System;
using System.Net;

namespace ZenvoNia.WebBrowser
{
    /// <summary>
    /// A WebClient whose requests carry the cookies of the given container (the service's session
    /// cookies, CommonGARLATORServiceClient.GetCookieContainerForUrl) and keep the cookies that
    /// come back in it.
    /// </summary>
    public class CookieAwareWebClient : WebClient
    {
        private readonly CookieContainer _cookies;

        public CookieAwareWebClient(CookieContainer cookies)
        {
            _cookies = cookies;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            HttpWebRequest httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
            {
                httpRequest.CookieContainer = _cookies;
            }
            return request;
        }
    }
}
