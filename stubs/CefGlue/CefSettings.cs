// Stands in for Xilium.CefGlue's CefSettings (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    /// <summary>
    /// The runtime's settings, kept as given.
    /// </summary>
    public sealed class CefSettings
    {
        public string BrowserSubprocessPath { get; set; }

        public bool SingleProcess { get; set; }

        public bool MultiThreadedMessageLoop { get; set; }

        public CefLogSeverity LogSeverity { get; set; }

        public string LogFile { get; set; }

        public string LocalesDirPath { get; set; }

        public string Locale { get; set; }

        public bool IgnoreCertificateErrors { get; set; }
    }
}
