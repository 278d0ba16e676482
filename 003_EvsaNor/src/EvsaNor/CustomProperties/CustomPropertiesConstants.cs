// The add-in's own EvsaNor.CustomProperties.CustomPropertiesConstants (missing from the tree), written from its callers (VisioRibbon).
namespace EvsaNor.CustomProperties
{
    /// <summary>
    /// Custom property names and values that the ribbon reads from the selected shape to enable its buttons.
    /// </summary>
    public static class CustomPropertiesConstants
    {
        /// <summary>
        /// Custom property that holds the business process element of a shape.
        /// </summary>
        public const string CUST_PROP_BPELEMENT = "CUST_PROP_BPELEMENT";

        /// <summary>
        /// Custom property that holds the business process type of a shape.
        /// </summary>
        public const string CUST_PROP_BP_TYPE = "CUST_PROP_BP_TYPE";

        /// <summary>
        /// Custom property that holds the status of a comment.
        /// </summary>
        public const string CUST_PROP_COMMENT_STATUS = "CUST_PROP_COMMENT_STATUS";

        /// <summary>
        /// Business process element value of a milestone.
        /// </summary>
        public const string BP_ELEMENT_MILESTONE = "Milestone";

        /// <summary>
        /// Business process type value of a process.
        /// </summary>
        public const string BP_ELEMENT_PROCESS = "Process";

        /// <summary>
        /// Part of the master name of the business process type editor shape.
        /// </summary>
        public const string BUSINESS_PROCESS_TYPE_EDITOR = "BUSINESS_PROCESS_TYPE_EDITOR";

        /// <summary>
        /// Comment status value of a closed comment.
        /// </summary>
        public const string VALUE_CLOSED = "Closed";
    }
}
