// The add-in's own ZenvoNia.Resources.BPMNOfficeConstant (missing from the tree), written from its callers (ShowUserPreferencesAction).
namespace ZenvoNia.Resources
{
    /// <summary>
    /// Telemetry keys and values of the preferences action.
    /// </summary>
    public static class BPMNOfficeConstant
    {
        /// <summary>
        /// Telemetry key of the preferences path.
        /// </summary>
        public const string PREFERENCE_PATH = "PREFERENCE_PATH";

        /// <summary>
        /// Telemetry value of the first step.
        /// </summary>
        public const string STEP_1 = "STEP_1";

        /// <summary>
        /// Telemetry value that completes the first step.
        /// </summary>
        public const string STEP_1_C = "STEP_1_C";

        /// <summary>
        /// Telemetry key of a sign-out.
        /// </summary>
        public const string LOG = "LOG";

        /// <summary>
        /// Telemetry key of a sign-in again.
        /// </summary>
        public const string EVENT = "EVENT";

        /// <summary>
        /// Telemetry message start, followed by the user's e-mail.
        /// </summary>
        public const string LOG_SKU = "User: ";
    }
}
