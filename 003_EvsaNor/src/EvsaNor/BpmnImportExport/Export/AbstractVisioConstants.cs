// The add-in's own EvsaNor.BpmnImportExport.Export.AbstractVisioConstants (missing from the tree), written from its callers (BpmnExportAction).
namespace EvsaNor.BpmnImportExport.Export
{
    /// <summary>
    /// Messages, the file filter and the product id of the BPMN export.
    /// </summary>
    public static class AbstractVisioConstants
    {
        /// <summary>
        /// File dialog filter of the BPMN file.
        /// </summary>
        public const string FilterBpmn = "BPMN files (*.bpmn)|*.bpmn|All files (*.*)|*.*";

        /// <summary>
        /// Message: the BPMN file was written.
        /// </summary>
        public const string BpmnSaveSuccessful = "The BPMN file was saved.";

        /// <summary>
        /// Title of the export progress.
        /// </summary>
        public const string ExportToBpmnProgressMessage = "Exporting the document to BPMN.";

        /// <summary>
        /// Progress text while the export runs.
        /// </summary>
        public const string InProgress = "In progress...";

        /// <summary>
        /// Message of the exception thrown when the export fails.
        /// </summary>
        public const string BpmnExportDialogMessage = "The BPMN export has failed.";

        /// <summary>
        /// Product id handed to the format converter.
        /// </summary>
        public const string ProcessProductId = "ProcessProductId";

        /// <summary>
        /// Message, formatted with the required and the current document version.
        /// </summary>
        public const string UpgradeDocDialogBody = "This document must be upgraded to version {0} before it can be exported to BPMN; its version is {1}.";
    }
}
