/*
 * Starts the embedded Chromium runtime (CefGlue) inside the host process. InitializeCef appends
 * the folder of native libraries for the current architecture to PATH, loads the runtime and
 * initializes it with folders under an install root read from the registry. It then registers
 * handlers for the "custom" scheme and allows cross-origin requests from the configured server
 * URL, its custom-scheme form and a local port. The PATH change has to come before CefRuntime.Load
 * so the native libraries can be found.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using Microsoft.Win32;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;
using ZenvoNia.Models;
using ZenvoNia.Utils;
using ZenvoNia.WebBrowser;
using EvsaNor.Models;

namespace App
{

    class CefBootstrap
    {
        private static SynchronizationContext syncContext;

        private static SynchronizationContext SyncContext
        {
            get { return syncContext; }
            set { syncContext = value; }
        }

        private static string RootDirectory
        {
            get
            {
                // The root is read from the local-machine registry each time it is used. It is
                // joined directly with relative folders, so the stored value needs a trailing
                // separator.
                return Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BrineTec\BPMCloudVSTOSetup").OpenSubKey("43bf9394-472e-4633-a063-6ad95b82b3b2").GetValue("RootDir").ToString();
            }
        }

        public static void InitializeCef(BpmnModelerForVisioProduct oApp)
        {

            // Reuses the caller's UI context when there is one, otherwise creates a Windows Forms
            // context.
            SyncContext = SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();
            SetNativeLibraryPath();
            var OutputFilePath = IOUtils.GetLocalAppDataFolder() + @"Office_cef_logFile.txt";
            CefRuntime.Load();
            var mainArgs = new CefMainArgs(new string[] { });
            var app = new CustomCefApp();
            // ExecuteProcess returns -1 in the main browser process. Any other value means this
            // process was started as a subprocess, so setup stops here.
            var exitCode = CefRuntime.ExecuteProcess(mainArgs, app);

            if (exitCode != -1)
                throw new Exception("Cef.ExecuteProcess failed with code ");

            CefSettings settings = new CefSettings();
            settings.BrowserSubprocessPath = RootDirectory + @"CefGlue/v80/cefclient.exe";
            // With a multi-threaded message loop, CEF runs its own UI thread, so the host does not
            // pump CEF messages.
            settings.SingleProcess = true;
            settings.MultiThreadedMessageLoop = true;
            settings.LogSeverity = CefLogSeverity.Warning;
            settings.LogFile = OutputFilePath;
            settings.LocalesDirPath = RootDirectory;
            settings.Locale = "en_US";
            settings.IgnoreCertificateErrors = false;

            CefRuntime.Initialize(mainArgs, settings, app);
            const string schemeName = "custom";
            const string domainName = "test";
            var schemeHandlerFactory = new CefCustomShemaHandlerFactory();
            CefRuntime.RegisterSchemeHandlerFactory(schemeName, domainName, schemeHandlerFactory);
            var schemeHandlerFactory2 = new CefCustomShemaHandlerFactory();
            // The same scheme is registered again for a second domain, with a separate factory
            // instance.
            CefRuntime.RegisterSchemeHandlerFactory(schemeName, "brinetec.example", schemeHandlerFactory2);

            CefRuntime.AddCrossOriginWhitelistEntry(Configuration.Instance.GetConnectedURL(), schemeName, domainName, true);
            CefRuntime.AddCrossOriginWhitelistEntry(Configuration.Instance.GetConnectedURL().Replace(@"http", schemeName), schemeName, domainName, true);
            CefRuntime.AddCrossOriginWhitelistEntry(@"http://localhost:1234", schemeName, domainName, true);
            // Cookies persist under local app data, and passing true also keeps session cookies.
            CefCookieManager.Global.SetStoragePath(IOUtils.GetLocalAppDataFolder() + @"Office_cef_cookies", true);
        }

        public static void KillProcess()
        {
            var xbap = System.Diagnostics.Process.GetCurrentProcess();
            // Ends the whole host process at once, with no shutdown of the runtime.
            xbap.Kill();
        }

        /// <summary>
        /// Change path variable to load native dlls
        /// </summary>
        private static void SetNativeLibraryPath()
        {
            string archFolder;
            // A pointer size of 4 bytes selects the 32-bit folder and 8 bytes selects x64. Any
            // other size throws.
            if (IntPtr.Size == 4) // 32-bit
            {
                archFolder = @"CefGlue/v80/Win32";
            }
            else if (IntPtr.Size == 8) // 64-bit
            {
                archFolder = @"CefGlue/v80/x64";
            }
            else
            {
                throw new Exception("Could not detect system architecture. IntPtr.Size=" + IntPtr.Size.ToSafeString());
            }
            var folder = new List<string>() { RootDirectory + archFolder };
            AppendToPath(folder);
        }

        private static void AppendToPath(IEnumerable<string> folder)
        {
            // An unset PATH becomes an empty string. Joining it with the folder then gives
            // ";folder", with a leading separator.
            var fileNames = new string[] { Environment.GetEnvironmentVariable(@"PATH") ?? string.Empty };
            // Existing entries come first, so they are searched before the appended folder.
            var newPath = string.Join(Path.PathSeparator.ToString(), fileNames.Concat(folder).ToArray());
            Environment.SetEnvironmentVariable(@"PATH", newPath);
        }
    }
}
