/*
 * Gives the product's main window (Visio's) as the owner of a dialog that the service client opens.
 */
using System;
using System.Windows.Forms;
using ZenvoNia.API;

namespace ZenvoNia.Utils
{
    public class WindowWrapper : IWin32Window
    {
        private readonly CommonGARLATORServiceClient _client;

        /// <summary>
        /// Wraps the main window of the client's product.
        /// </summary>
        public WindowWrapper(CommonGARLATORServiceClient client)
        {
            _client = client;
        }

        /// <summary>
        /// The handle of the product's main window.
        /// </summary>
        public IntPtr Handle
        {
            get { return _client.Product.GetHandle(); }
        }
    }
}
