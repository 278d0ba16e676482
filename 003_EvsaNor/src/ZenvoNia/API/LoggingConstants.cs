// The add-in's own ZenvoNia.API.LoggingConstants (missing from the tree), written from its callers (InitiateCreateCommentAction).
namespace ZenvoNia.API
{
    /// <summary>
    /// Telemetry keys and values that the actions log through the service client.
    /// </summary>
    public static class LoggingConstants
    {
        /// <summary>
        /// Telemetry key of the category.
        /// </summary>
        public const string SYSTEM_CATEGORY = "SYSTEM_CATEGORY";

        /// <summary>
        /// Telemetry key of the add-comment action.
        /// </summary>
        public const string ADD_COMMENT = "ADD_COMMENT";

        /// <summary>
        /// Telemetry value of an information entry.
        /// </summary>
        public const string INFO_LOG = "INFO_LOG";

        /// <summary>
        /// Telemetry value: the user asked to add a comment.
        /// </summary>
        public const string REQUEST_TO_ADD_COMMENT = "The user asked to add a comment.";
    }
}
