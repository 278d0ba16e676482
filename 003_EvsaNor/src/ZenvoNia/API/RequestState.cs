using System.IO;
using System.Net;
using ZenvoNia.Interfaces;

namespace ZenvoNia.API
{
    /// <summary>
    /// What the asynchronous upload of a file to a service needs: the request, the file, the
    /// closing boundary and the monitor that may cancel it.
    /// </summary>
    public class RequestState
    {
        public HttpWebRequest request;
        public Stream fileStream;
        public byte[] boundary;
        public ProgressMonitor progressMonitor;
    }
}
