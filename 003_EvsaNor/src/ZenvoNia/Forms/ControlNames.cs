// The add-in's own ZenvoNia.Forms.ControlNames (missing from the tree), written from its callers (AbstractCommentThreadForm, ShowAboutBoxAction, UpgradeMembershipAction).
namespace ZenvoNia.Forms
{
    /// <summary>
    /// Names of the add-in's controls, also logged as the control a user clicked.
    /// </summary>
    public static class ControlNames
    {
        /// <summary>
        /// Name of the about control.
        /// </summary>
        public const string ABOUT = "ABOUT";

        /// <summary>
        /// Name of the upgrade membership control.
        /// </summary>
        public const string UPGRADE_MEMBERSHIP = "UPGRADE_MEMBERSHIP";

        /// <summary>
        /// Name of the comment thread form.
        /// </summary>
        public const string COMMENTS = "COMMENTS";

        /// <summary>
        /// Name of the close button of the comment thread form.
        /// </summary>
        public const string CLOSE_COMMENTS = "CLOSE_COMMENTS";
    }
}
