// The add-in's own EvsaNor.Actions.WebServiceConstant (missing from the tree), written from its callers (VisioExecuteServiceAction).
namespace EvsaNor.Actions
{
    /// <summary>
    /// Setting keys and names of the remote service actions.
    /// </summary>
    public static class WebServiceConstant
    {
        /// <summary>
        /// User-value key: whether service requests are gzip-compressed (the command bar reads the same key).
        /// </summary>
        public const string GZIP_COMPRESSION_PREFERENCE = "EnableGZIPCompression";

        /// <summary>
        /// App value key of the drawing that a service result opens when no document is open.
        /// </summary>
        public const string UPGRADE_DOCUMENT_NAME_KEY = "UPGRADE_DOCUMENT_NAME_KEY";

        /// <summary>
        /// Persistent user-value key: whether the validation report is always shown (GlobalConstants.YES) or not (DO_NOT_DISPLAY).
        /// </summary>
        public const string WEB_SERVICE_DOWNLOAD_PREFERENCES = "WEB_SERVICE_DOWNLOAD_PREFERENCES";

        /// <summary>
        /// Value of WEB_SERVICE_DOWNLOAD_PREFERENCES that does not show the report (the "0" of the "1"/"0" settings).
        /// </summary>
        public const string DO_NOT_DISPLAY = "0";

        /// <summary>
        /// Address that the validation report window opens.
        /// </summary>
        public const string BPMN_VALIDATION_SKU = "BPMN_VALIDATION_SKU";
    }
}
