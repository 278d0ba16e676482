// The add-in's own ZenvoNia.Resources.GARLATORServiceURIConstant (missing from the tree), written from its callers (ShowUserPreferencesAction).
namespace ZenvoNia.Resources
{
    /// <summary>
    /// Names of the service client's pages and calls that the telemetry reports.
    /// </summary>
    public static class GARLATORServiceURIConstant
    {
        /// <summary>
        /// Telemetry key of the preferences page.
        /// </summary>
        public const string SHOW_PREFERENCES = "SHOW_PREFERENCES";
    }
}
