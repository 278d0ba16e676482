// The add-in's own ZenvoNia.Actions.MessageData (missing from the tree), written from its callers (ShowAboutBoxAction, UpgradeMembershipAction).
namespace ZenvoNia.Actions
{
    /// <summary>
    /// Telemetry values, URL pieces and page messages of the navigation actions.
    /// </summary>
    public static class MessageData
    {
        /// <summary>
        /// Telemetry value: the action comes from the client.
        /// </summary>
        public const string CLIENT = "CLIENT";

        /// <summary>
        /// Slash that the upgrade membership URL is checked for.
        /// </summary>
        public const string FORWARD_SLASH = "/";

        /// <summary>
        /// URL part that passes the product SKU; the SKU follows it.
        /// </summary>
        public const string PRODUCT_SKU = "?sku=";

        /// <summary>
        /// Start of the message that the upgrade membership page sends when the user cancels.
        /// </summary>
        public const string CANCEL = "Cancel";
    }
}
