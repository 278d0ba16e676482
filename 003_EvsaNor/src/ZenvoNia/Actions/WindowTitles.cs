// The add-in's own ZenvoNia.Actions.WindowTitles (missing from the tree), written from its callers (UpgradeMembershipAction).
namespace ZenvoNia.Actions
{
    /// <summary>
    /// Titles of the windows that the actions open.
    /// </summary>
    public static class WindowTitles
    {
        /// <summary>
        /// Title of the upgrade membership window, followed by the product name.
        /// </summary>
        public const string UPGRADE_MEMBERSHIP = "Upgrade membership - ";
    }
}
