// The add-in's own ZenvoNia.Actions.NavigationConstants (missing from the tree), written from its callers (ShowAboutBoxAction, UpgradeMembershipAction).
namespace ZenvoNia.Actions
{
    /// <summary>
    /// Telemetry keys, navigation link ids and URL pieces of the navigation actions.
    /// </summary>
    public static class NavigationConstants
    {
        /// <summary>
        /// Telemetry key of a click.
        /// </summary>
        public const string CLICK = "CLICK";

        /// <summary>
        /// Telemetry key of the toolbar.
        /// </summary>
        public const string TOOLBAR = "TOOLBAR";

        /// <summary>
        /// Navigation link id of the upgrade membership page.
        /// </summary>
        public const string UPGRADE_MEMBERSHIP_WPP_OB = "UPGRADE_MEMBERSHIP_WPP_OB";

        /// <summary>
        /// Nothing, put between a URL that already holds a slash and the SKU part.
        /// </summary>
        public const string BLANK = "";

        /// <summary>
        /// Slash, put between a URL without one and the SKU part.
        /// </summary>
        public const string FORWARD_SLASH = "/";
    }
}
