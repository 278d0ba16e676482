// Stands in for Xilium.CefGlue's CefRuntime (the embedded Chromium is a renderer, not rebuilt).
using System;

namespace Xilium.CefGlue
{
    /// <summary>
    /// The runtime's entry points. No native library is loaded: Load and Initialize record that they
    /// ran, the registrations succeed once the runtime is initialised, and posted tasks run at once.
    /// </summary>
    public static class CefRuntime
    {
        private static bool _loaded;
        private static bool _initialized;

        public static CefRuntimePlatform Platform
        {
            get
            {
                return Environment.OSVersion.Platform == PlatformID.Win32NT
                    ? CefRuntimePlatform.Windows
                    : CefRuntimePlatform.Linux;
            }
        }

        public static void Load()
        {
            _loaded = true;
        }

        /// <summary>
        /// Every process is the browser process here (there are no sub-processes), so this returns -1
        /// as CEF does in the browser process.
        /// </summary>
        public static int ExecuteProcess(CefMainArgs args, CefApp application)
        {
            CheckLoaded();
            return -1;
        }

        /// <summary>
        /// Lets the application adjust the browser process's command line, as CEF does, and records
        /// that the runtime is initialised.
        /// </summary>
        public static void Initialize(CefMainArgs args, CefSettings settings, CefApp application)
        {
            CheckLoaded();
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            if (application != null)
            {
                application.BeforeCommandLineProcessing(string.Empty, new CefCommandLine());
            }
            _initialized = true;
        }

        /// <summary>
        /// Nothing issues requests, so the factory is never asked for a handler.
        /// </summary>
        public static bool RegisterSchemeHandlerFactory(string schemeName, string domainName, CefSchemeHandlerFactory factory)
        {
            return _initialized;
        }

        public static bool AddCrossOriginWhitelistEntry(string sourceOrigin, string targetProtocol, string targetDomain, bool allowTargetSubdomains)
        {
            return _initialized;
        }

        /// <summary>
        /// No page runs script, so the extension's code is not evaluated.
        /// </summary>
        public static bool RegisterExtension(string extensionName, string javascriptCode, CefV8Handler handler)
        {
            return _initialized;
        }

        /// <summary>
        /// There are no CEF threads: the task runs at once on the caller's thread.
        /// </summary>
        public static bool PostTask(CefThreadId threadId, CefTask task)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }
            task.Run();
            return true;
        }

        private static void CheckLoaded()
        {
            if (!_loaded)
            {
                throw new InvalidOperationException("CefRuntime.Load has not run.");
            }
        }
    }
}
