// The add-in's own EvsaNor.API.VisioAPIConstants (missing from the tree), written from its caller VisioRibbon.
// The ribbon XML is a hidden string, so no value is implied: each value is the member's own name.
namespace EvsaNor.API
{
    /// <summary>
    /// Ribbon tags, control ids and service SKUs of the Visio ribbon. A SERVICE_ value is both the tag of a
    /// ribbon control and the SKU of the remote service that the control runs (VisioRibbon.GetVisible asks
    /// the client whether that service exists).
    /// </summary>
    public static class VisioAPIConstants
    {
        #region Services

        /// <summary>
        /// Ribbon tag and service SKU: jump incoming.
        /// </summary>
        public const string SERVICE_JUMP_INCOMING = "SERVICE_JUMP_INCOMING";

        /// <summary>
        /// Ribbon tag and service SKU: jump intermediate.
        /// </summary>
        public const string SERVICE_JUMP_INTERMEDIATE = "SERVICE_JUMP_INTERMEDIATE";

        /// <summary>
        /// Ribbon tag and service SKU: jump outgoing.
        /// </summary>
        public const string SERVICE_JUMP_OUTGOING = "SERVICE_JUMP_OUTGOING";

        /// <summary>
        /// Ribbon tag and service SKU: jump multiple.
        /// </summary>
        public const string SERVICE_JUMP_MULTIPLE = "SERVICE_JUMP_MULTIPLE";

        /// <summary>
        /// Ribbon tag and service SKU: boundary error incoming.
        /// </summary>
        public const string SERVICE_BOUNDARY_ERROR_INCOMING = "SERVICE_BOUNDARY_ERROR_INCOMING";

        /// <summary>
        /// Ribbon tag and service SKU: boundary error outgoing.
        /// </summary>
        public const string SERVICE_BOUNDARY_ERROR_OUTGOING = "SERVICE_BOUNDARY_ERROR_OUTGOING";

        /// <summary>
        /// Ribbon tag and service SKU: boundary escalation incoming.
        /// </summary>
        public const string SERVICE_BOUNDARY_ESCALATION_INCOMING = "SERVICE_BOUNDARY_ESCALATION_INCOMING";

        /// <summary>
        /// Ribbon tag and service SKU: boundary escalation outgoing.
        /// </summary>
        public const string SERVICE_BOUNDARY_ESCALATION_OUTGOING = "SERVICE_BOUNDARY_ESCALATION_OUTGOING";

        /// <summary>
        /// Ribbon tag and service SKU: boundary escalation multiple.
        /// </summary>
        public const string SERVICE_BOUNDARY_ESCALATION_MULTIPLE = "SERVICE_BOUNDARY_ESCALATION_MULTIPLE";

        /// <summary>
        /// Ribbon tag and service SKU: boundary cancel incoming.
        /// </summary>
        public const string SERVICE_BOUNDARY_CANCEL_INCOMING = "SERVICE_BOUNDARY_CANCEL_INCOMING";

        /// <summary>
        /// Ribbon tag and service SKU: boundary cancel outgoing.
        /// </summary>
        public const string SERVICE_BOUNDARY_CANCEL_OUTGOING = "SERVICE_BOUNDARY_CANCEL_OUTGOING";

        /// <summary>
        /// Ribbon tag and service SKU: boundary cancel multiple.
        /// </summary>
        public const string SERVICE_BOUNDARY_CANCEL_MULTIPLE = "SERVICE_BOUNDARY_CANCEL_MULTIPLE";

        /// <summary>
        /// Ribbon tag and service SKU: boundary compensation in out.
        /// </summary>
        public const string SERVICE_BOUNDARY_COMPENSATION_IN_OUT = "SERVICE_BOUNDARY_COMPENSATION_IN_OUT";

        /// <summary>
        /// Ribbon tag and service SKU: boundary timer combo.
        /// </summary>
        public const string SERVICE_BOUNDARY_TIMER_COMBO = "SERVICE_BOUNDARY_TIMER_COMBO";

        /// <summary>
        /// Ribbon tag and service SKU: boundary timer multiple.
        /// </summary>
        public const string SERVICE_BOUNDARY_TIMER_MULTIPLE = "SERVICE_BOUNDARY_TIMER_MULTIPLE";

        /// <summary>
        /// Ribbon tag and service SKU: boundary signal incoming.
        /// </summary>
        public const string SERVICE_BOUNDARY_SIGNAL_INCOMING = "SERVICE_BOUNDARY_SIGNAL_INCOMING";

        /// <summary>
        /// Ribbon tag and service SKU: boundary signal incoming outgoing.
        /// </summary>
        public const string SERVICE_BOUNDARY_SIGNAL_INCOMING_OUTGOING = "SERVICE_BOUNDARY_SIGNAL_INCOMING_OUTGOING";

        /// <summary>
        /// Ribbon tag and service SKU: boundary signal outgoing.
        /// </summary>
        public const string SERVICE_BOUNDARY_SIGNAL_OUTGOING = "SERVICE_BOUNDARY_SIGNAL_OUTGOING";

        /// <summary>
        /// Ribbon tag and service SKU: boundary signal multiple.
        /// </summary>
        public const string SERVICE_BOUNDARY_SIGNAL_MULTIPLE = "SERVICE_BOUNDARY_SIGNAL_MULTIPLE";

        /// <summary>
        /// Ribbon tag and service SKU: boundary signaland.
        /// </summary>
        public const string SERVICE_BOUNDARY_SIGNALAND = "SERVICE_BOUNDARY_SIGNALAND";

        /// <summary>
        /// Ribbon tag and service SKU: boundary signal combo.
        /// </summary>
        public const string SERVICE_BOUNDARY_SIGNAL_COMBO = "SERVICE_BOUNDARY_SIGNAL_COMBO";

        /// <summary>
        /// Ribbon tag and service SKU: boundary signal multiple2.
        /// </summary>
        public const string SERVICE_BOUNDARY_SIGNAL_MULTIPLE2 = "SERVICE_BOUNDARY_SIGNAL_MULTIPLE2";

        /// <summary>
        /// Ribbon tag and service SKU: comments reply.
        /// </summary>
        public const string SERVICE_COMMENTS_REPLY = "SERVICE_COMMENTS_REPLY";

        /// <summary>
        /// Ribbon tag and service SKU: comments edit.
        /// </summary>
        public const string SERVICE_COMMENTS_EDIT = "SERVICE_COMMENTS_EDIT";

        /// <summary>
        /// Ribbon tag and service SKU: comments resolve.
        /// </summary>
        public const string SERVICE_COMMENTS_RESOLVE = "SERVICE_COMMENTS_RESOLVE";

        /// <summary>
        /// Ribbon tag and service SKU: comments delete.
        /// </summary>
        public const string SERVICE_COMMENTS_DELETE = "SERVICE_COMMENTS_DELETE";

        /// <summary>
        /// Ribbon tag and service SKU: comments group.
        /// </summary>
        public const string SERVICE_COMMENTS_GROUP = "SERVICE_COMMENTS_GROUP";

        /// <summary>
        /// Ribbon tag and service SKU: comments member.
        /// </summary>
        public const string SERVICE_COMMENTS_MEMBER = "SERVICE_COMMENTS_MEMBER";

        /// <summary>
        /// Ribbon tag and service SKU: comments all.
        /// </summary>
        public const string SERVICE_COMMENTS_ALL = "SERVICE_COMMENTS_ALL";

        /// <summary>
        /// Ribbon tag and service SKU: comments clear.
        /// </summary>
        public const string SERVICE_COMMENTS_CLEAR = "SERVICE_COMMENTS_CLEAR";

        /// <summary>
        /// Ribbon tag and service SKU: est cost summary.
        /// </summary>
        public const string SERVICE_EST_COST_SUMMARY = "SERVICE_EST_COST_SUMMARY";

        /// <summary>
        /// Ribbon tag and service SKU: est cost detail.
        /// </summary>
        public const string SERVICE_EST_COST_DETAIL = "SERVICE_EST_COST_DETAIL";

        /// <summary>
        /// Link id of the group of services.
        /// </summary>
        public const string SERVICE_GROUP_SERVICES = "SERVICE_GROUP_SERVICES";

        /// <summary>
        /// Ribbon tag and service SKU: image export.
        /// </summary>
        public const string SERVICE_IMAGE_EXPORT = "SERVICE_IMAGE_EXPORT";

        /// <summary>
        /// Ribbon tag and service SKU: image page.
        /// </summary>
        public const string SERVICE_IMAGE_PAGE = "SERVICE_IMAGE_PAGE";

        /// <summary>
        /// Part of a control tag that marks a hidden service group; VisioRibbon removes it to get the service SKU.
        /// </summary>
        public const string SERVICE_HIDDEN_GROUP = "SERVICE_HIDDEN_GROUP";

        #endregion

        #region Toggles

        /// <summary>
        /// Ribbon control id of the accelerators toggle.
        /// </summary>
        public const string TOGGLE_ACCELERATORS = "TOGGLE_ACCELERATORS";

        /// <summary>
        /// Ribbon control id of the comments toggle.
        /// </summary>
        public const string TOGGLE_COMMENTS = "TOGGLE_COMMENTS";

        /// <summary>
        /// Ribbon control id of the user name toggle.
        /// </summary>
        public const string TOGGLE_USER_NAME = "TOGGLE_USER_NAME";

        /// <summary>
        /// Ribbon control id of the preferences toggle.
        /// </summary>
        public const string TOGGLE_PREFERENCES = "TOGGLE_PREFERENCES";

        /// <summary>
        /// Ribbon control id of the user status toggle.
        /// </summary>
        public const string TOGGLE_USER_STATUS = "TOGGLE_USER_STATUS";

        #endregion

        #region Menus and buttons

        /// <summary>
        /// Ribbon control id of the stencil services menu.
        /// </summary>
        public const string MENU_STENCIL_SERVICES = "MENU_STENCIL_SERVICES";

        /// <summary>
        /// Start of the ribbon control ids of the palette drop-down buttons.
        /// </summary>
        public const string BUTTON_PALETTE_DROP_DOWN = "BUTTON_PALETTE_DROP_DOWN";

        #endregion
    }
}
