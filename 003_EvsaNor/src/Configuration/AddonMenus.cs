// The add-in's own Configuration.AddonMenus (missing from the tree), written from its callers (DefaultConfigurationAction).
namespace Configuration
{
    /// <summary>
    /// Menu and ribbon names of the configuration actions.
    /// </summary>
    public static class AddonMenus
    {
        /// <summary>
        /// Name of the add-in's main menu.
        /// </summary>
        public const string MAIN_MENU = "MAIN_MENU";

        /// <summary>
        /// Name of the ribbon's comment group.
        /// </summary>
        public const string RIBBON_COMMENT = "RIBBON_COMMENT";
    }
}
