// The add-in's own EvsaNor.Toolbar.ConfigurationValuesConstants (missing from the tree), written from its callers (VisioRibbon).
// The ribbon XML is a hidden string, so no id is implied: each id is the member's own name.
namespace EvsaNor.Toolbar
{
    /// <summary>
    /// SKUs, navigation link ids and ribbon control ids that the Visio ribbon decides visibility and state with.
    /// </summary>
    public static class ConfigurationValuesConstants
    {
        /// <summary>
        /// SKU of the simulation (BPSim) subscription; the same SKU as VisioGarlatorUtils.BPSIM_SKU.
        /// </summary>
        public const string SKU_SIMULATION = "BPSIM";

        /// <summary>
        /// SKU of the wizard subscription.
        /// </summary>
        public const string SKU_WIZARD = "SKU_WIZARD";

        /// <summary>
        /// Navigation link id of the simulation data.
        /// </summary>
        public const string LINK_KEY_SIMULATION_DATA = "LINK_KEY_SIMULATION_DATA";

        /// <summary>
        /// Navigation link id of the distributions.
        /// </summary>
        public const string LINK_KEY_DISTRIBUTIONS = "LINK_KEY_DISTRIBUTIONS";

        /// <summary>
        /// Navigation link id of the wizard data.
        /// </summary>
        public const string LINK_KEY_WIZARD_DATA = "LINK_KEY_WIZARD_DATA";

        /// <summary>
        /// Start of the navigation link id of a product's group of services; the product SKU follows it.
        /// </summary>
        public const string SERVICE_GROUP_SERVICES = "SERVICE_GROUP_SERVICES";

        /// <summary>
        /// Ribbon control id of the import only button.
        /// </summary>
        public const string BUTTON_IMPORT_ONLY = "BUTTON_IMPORT_ONLY";

        /// <summary>
        /// Ribbon control id of the image export button.
        /// </summary>
        public const string BUTTON_IMAGE_EXPORT = "BUTTON_IMAGE_EXPORT";

        /// <summary>
        /// Ribbon control id of the user subscription button.
        /// </summary>
        public const string BUTTON_USER_SUBSCRIPTION = "BUTTON_USER_SUBSCRIPTION";

        /// <summary>
        /// Ribbon control id of the user simulation subscription button.
        /// </summary>
        public const string BUTTON_USER_SIMULATION_SUBSCRIPTION = "BUTTON_USER_SIMULATION_SUBSCRIPTION";

        /// <summary>
        /// Ribbon control id of the save as menu.
        /// </summary>
        public const string MENU_SAVE_AS = "MENU_SAVE_AS";

        /// <summary>
        /// Ribbon control id of the about comments group.
        /// </summary>
        public const string GROUP_ABOUT_COMMENTS = "GROUP_ABOUT_COMMENTS";

        /// <summary>
        /// Ribbon control id of the comments button.
        /// </summary>
        public const string BUTTON_COMMENTS = "BUTTON_COMMENTS";

        /// <summary>
        /// Ribbon control id of the add comment button.
        /// </summary>
        public const string BUTTON_ADD_COMMENT = "BUTTON_ADD_COMMENT";

        /// <summary>
        /// Ribbon control id of the export button.
        /// </summary>
        public const string BUTTON_EXPORT = "BUTTON_EXPORT";

        /// <summary>
        /// Ribbon control id of the new subprocess toggle button.
        /// </summary>
        public const string TOGGLE_NEW_SUBPROCESS = "TOGGLE_NEW_SUBPROCESS";

        /// <summary>
        /// Ribbon control id of the new expanded subprocess button.
        /// </summary>
        public const string BUTTON_NEW_EXPANDED_SUBPROCESS = "BUTTON_NEW_EXPANDED_SUBPROCESS";

        /// <summary>
        /// Ribbon control id of the new subprocess from selection button.
        /// </summary>
        public const string BUTTON_NEW_SUBPROCESS_FROM_SELECTION = "BUTTON_NEW_SUBPROCESS_FROM_SELECTION";

        /// <summary>
        /// Ribbon control id of the link to another page button.
        /// </summary>
        public const string BUTTON_LINK_TO_ANOTHER_PAGE = "BUTTON_LINK_TO_ANOTHER_PAGE";

        /// <summary>
        /// Ribbon control id of the remove subprocess button.
        /// </summary>
        public const string BUTTON_REMOVE_SUBPROCESS = "BUTTON_REMOVE_SUBPROCESS";

        /// <summary>
        /// Ribbon control id of the services group.
        /// </summary>
        public const string GROUP_SERVICES = "GROUP_SERVICES";

        /// <summary>
        /// Ribbon control id of the expand subprocess button.
        /// </summary>
        public const string BUTTON_EXPAND_SUBPROCESS = "BUTTON_EXPAND_SUBPROCESS";

        /// <summary>
        /// Ribbon control id of the create subprocess from selection button.
        /// </summary>
        public const string BUTTON_CREATE_SUBPROCESS_FROM_SELECTION = "BUTTON_CREATE_SUBPROCESS_FROM_SELECTION";

        /// <summary>
        /// Ribbon control id of the link to new page button.
        /// </summary>
        public const string BUTTON_LINK_TO_NEW_PAGE = "BUTTON_LINK_TO_NEW_PAGE";

        /// <summary>
        /// Ribbon control id of the unlink subprocess button.
        /// </summary>
        public const string BUTTON_UNLINK_SUBPROCESS = "BUTTON_UNLINK_SUBPROCESS";

        /// <summary>
        /// Ribbon control id of the comments group.
        /// </summary>
        public const string GROUP_COMMENTS = "GROUP_COMMENTS";

        /// <summary>
        /// Ribbon control id of the comments combo box.
        /// </summary>
        public const string COMBO_COMMENTS = "COMBO_COMMENTS";

        /// <summary>
        /// Ribbon control id of the comments reply button.
        /// </summary>
        public const string BUTTON_COMMENTS_REPLY = "BUTTON_COMMENTS_REPLY";

        /// <summary>
        /// Ribbon control id of the comments edit button.
        /// </summary>
        public const string BUTTON_COMMENTS_EDIT = "BUTTON_COMMENTS_EDIT";

        /// <summary>
        /// Ribbon control id of the comments resolve button.
        /// </summary>
        public const string BUTTON_COMMENTS_RESOLVE = "BUTTON_COMMENTS_RESOLVE";

        /// <summary>
        /// Ribbon control id of the comments clear button.
        /// </summary>
        public const string BUTTON_COMMENTS_CLEAR = "BUTTON_COMMENTS_CLEAR";

        /// <summary>
        /// Ribbon control id of the subprocesses group.
        /// </summary>
        public const string GROUP_SUBPROCESSES = "GROUP_SUBPROCESSES";

        /// <summary>
        /// Ribbon control id of the save button.
        /// </summary>
        public const string BUTTON_SAVE = "BUTTON_SAVE";
    }
}
