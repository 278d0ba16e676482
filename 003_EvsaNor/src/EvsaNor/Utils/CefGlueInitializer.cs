/*
 * Starts the CEF runtime inside the host process for the add-in's embedded browser. Load keeps a
 * WinForms synchronization context, adds the architecture-specific native folder under the
 * registry install path to PATH, loads CEF and checks ExecuteProcess. It then initializes CEF,
 * registers scheme handlers for two hosts and whitelists cross-origin access to one of them.
 * UnLoad terminates the current process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvsaNor.Actions;
using Xilium.CefGlue;
using ZenvoNia.WebBrowser;
using ZenvoNia.Utils;
using System.IO;
using ZenvoNia.Models;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using EvsaNor.Models;
using System.Threading;

namespace EvsaNor.Utils
{
    /// <summary>
    /// Instance dedicated to initialize CefGlue.
    /// </summary>
    class CefGlueInitializer
    {
        private static SynchronizationContext TheWindowsFormsSynchronizationContext { get; set; }

        /// <summary>
        /// Read from HKLM on every access; no separator is added, so the stored value must end with
        /// a backslash for the concatenations below to form valid paths.
        /// </summary>
        private static string InstallationPath
        {
            get
            {
                return Registry.LocalMachine
                               .OpenSubKey("Software")
                               .OpenSubKey("Peldabex")
                               .GetValue("LastInstallPath")
                               .ToString();
            }
        }

        public static void Load(BpmnModelerForVisioProduct product)
        {
            // We need a synchronization context for WinForms to work
            // properly under the multi-threaded message loop.
            TheWindowsFormsSynchronizationContext = SynchronizationContext.Current
                                                  ?? new WindowsFormsSynchronizationContext();

            // PATH must hold the native folder before CefRuntime.Load, or the native library
            // cannot be found.
            LoadProperCefReferences();
            var cefLocalAppPath = IOUtils.GetLocalAppDataFolder() + "\\CEF";
            CefRuntime.Load();

            var cefMainArgs = new CefMainArgs(new string[0]);
            var cefApp = new CustomCefApp();

            // ExecuteProcess returns -1 in the main browser process; any other value means this
            // process started as a CEF subprocess, which is treated as an error.
            int exitCode = CefRuntime.ExecuteProcess(cefMainArgs, cefApp);
            if (exitCode != -1)
            {
                throw new Exception("Problem on ExecuteProcess");
            }

            // With MultiThreadedMessageLoop, CEF runs its UI on its own thread instead of the
            // WinForms message loop.
            var cefSettings = new CefSettings
            {
                BrowserSubprocessPath = InstallationPath + "cefclient.exe",
                SingleProcess = true,
                MultiThreadedMessageLoop = true,
                LogSeverity = CefLogSeverity.Warning,
                LogFile = cefLocalAppPath + "\\CefGlue.log",
                LocalesDirPath = InstallationPath,
                Locale = "en-US",
                IgnoreCertificateErrors = false
            };

            CefRuntime.Initialize(cefMainArgs, cefSettings, cefApp);
            CefRuntime.RegisterSchemeHandlerFactory("http", "addin.bpmnvisio", new CefCustomShemaHandlerFactory());
            CefRuntime.RegisterSchemeHandlerFactory("http", "localhtml.modeler.example", new CefCustomShemaHandlerFactory());

            CefRuntime.AddCrossOriginWhitelistEntry(ZenvoNia.Models.Configuration.Instance.GetConnectedURL(), "http", "addin.bpmnvisio", true);
            CefRuntime.AddCrossOriginWhitelistEntry(ZenvoNia.Models.Configuration.Instance.GetConnectedURL().Replace("https", "http"), "http", "addin.bpmnvisio", true);
            CefRuntime.AddCrossOriginWhitelistEntry("http://localhtml.modeler.example", "http", "addin.bpmnvisio", true);
            CefCookieManager.Global.SetStoragePath(cefLocalAppPath, true);
        }

        public static void UnLoad()
        {
            // Kill ends the process immediately, so no later shutdown code runs.
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// Relative paths doesn't work with CEF, so we need to load the references for x86 or x64
        /// and add them manually over the PATH of the environment.
        /// </summary>
        private static void LoadProperCefReferences()
        {
            string arch;
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one.
            if (IntPtr.Size == 4)
            {
                arch = @"x86resource";
            }
            else if (IntPtr.Size == 8)
            {
                arch = @"x64resource";
            }
            else
            {
                throw new Exception("Just 64 and 32 bit office supported. IntPtr is:" + IntPtr.Size.ToSafeString());
            }

            var paths = new List<string> { InstallationPath + arch };

            AddEnvironmentPaths(paths);
        }

        /// <summary>
        /// Add the paths to the environment overrding the context of the application.
        /// </summary>
        /// <param name="paths"></param>
        private static void AddEnvironmentPaths(IEnumerable<string> paths)
        {
            // The existing PATH is kept first and new folders are appended, so "A" plus ["B"]
            // becomes "A;B". A missing PATH becomes empty, giving ";B". The change affects only
            // this process.
            var path = new[] { Environment.GetEnvironmentVariable("PATH") ?? string.Empty };
            var newPath = string.Join(Path.PathSeparator.ToString(), path.Concat(paths).ToArray());
            Environment.SetEnvironmentVariable("PATH", newPath);
        }
    }
}
