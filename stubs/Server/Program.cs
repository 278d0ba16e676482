// The stand-in replacement of the add-in's remote collaboration service (not the real service):
// an HttpListener on http://127.0.0.1:<port>/ answering the calls of CommonGARLATORServiceClient.
//
//   mono GarlatorServer.exe [--port N] [--data DIR] [--seconds N]
//
// The port comes from --port, else from the appSettings key Port of GarlatorServer.exe.config
// (8731 by default). Received reports and later features' files go to the data folder (--data,
// default "data" beside the exe, which also holds the definition documents the server ships).
// It runs until Ctrl+C, until --seconds have passed, or until standard input closes (a standard
// input that is /dev/null, as for a job started in the background, is not watched).
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace GarlatorServer
{
    public class Program
    {
        private const int DefaultPort = 8731;

        private static readonly ManualResetEvent _stop = new ManualResetEvent(false);

        [DllImport("libc", SetLastError = true)]
        private static extern int readlink(string path, byte[] buffer, int size);

        public static int Main(string[] args)
        {
            string exeFolder = AppDomain.CurrentDomain.BaseDirectory;
            string shippedFolder = Path.Combine(exeFolder, "data");
            int port = ReadPortSetting();
            string dataFolder = shippedFolder;
            int seconds = 0;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                if (args[i] == "--port" && value != null && int.TryParse(value, out port))
                {
                    i++;
                }
                else if (args[i] == "--data" && value != null)
                {
                    dataFolder = Path.GetFullPath(value);
                    i++;
                }
                else if (args[i] == "--seconds" && value != null && int.TryParse(value, out seconds))
                {
                    i++;
                }
                else
                {
                    Console.Error.WriteLine("usage: GarlatorServer.exe [--port N] [--data DIR] [--seconds N]");
                    return 2;
                }
            }

            Directory.CreateDirectory(dataFolder);
            string baseUrl = "http://127.0.0.1:" + port + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            try
            {
                listener.Start();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("cannot listen on " + baseUrl + ": " + e.Message);
                return 1;
            }
            RequestRouter router = new RequestRouter(new SessionStore(), new DefinitionsStore(dataFolder, shippedFolder), dataFolder, baseUrl);
            Console.WriteLine("GarlatorServer (stand-in collaboration service) listening on " + baseUrl + ", data in " + dataFolder);

            Thread serve = new Thread(() => Serve(listener, router));
            serve.IsBackground = true;
            serve.Start();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                _stop.Set();
            };
            if (!StandardInputIsDevNull())
            {
                Thread watch = new Thread(WatchStandardInput);
                watch.IsBackground = true;
                watch.Start();
            }

            _stop.WaitOne(seconds > 0 ? seconds * 1000 : Timeout.Infinite);
            listener.Close();
            Console.WriteLine("GarlatorServer stopped");
            return 0;
        }

        private static void Serve(HttpListener listener, RequestRouter router)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // The listener was closed.
                    return;
                }
                router.Handle(context);
            }
        }

        private static void WatchStandardInput()
        {
            try
            {
                while (Console.In.ReadLine() != null)
                {
                }
            }
            catch (Exception)
            {
            }
            _stop.Set();
        }

        private static bool StandardInputIsDevNull()
        {
            try
            {
                byte[] buffer = new byte[256];
                int length = readlink("/proc/self/fd/0", buffer, buffer.Length);
                return length > 0 && Encoding.ASCII.GetString(buffer, 0, length) == "/dev/null";
            }
            catch (Exception)
            {
                // Not Linux: no /proc, no libc.
                return false;
            }
        }

        private static int ReadPortSetting()
        {
            int port;
            string setting = ConfigurationManager.AppSettings["Port"];
            return int.TryParse(setting, out port) ? port : DefaultPort;
        }
    }
}
