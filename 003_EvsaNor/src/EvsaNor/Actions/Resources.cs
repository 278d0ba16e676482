// The add-in's own EvsaNor.Actions.Resources (missing from the tree), written from its callers (VisioExecuteServiceAction, ShowUserPreferencesAction).
namespace EvsaNor.Actions
{
    /// <summary>
    /// Messages, trace lines and file dialog filters of the service and preferences actions.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Message: the chosen file is not a drawing that Visio can open.
        /// </summary>
        public const string UnableToLoadInvalidVisioDocument = "Unable to load the Visio document: it is not a valid drawing.";

        /// <summary>
        /// Message: the chosen drawing is already a BPMN document of the add-in.
        /// </summary>
        public const string ContentIsAlreadySynced = "The content of this document is already synchronized.";

        /// <summary>
        /// Trace line: the validation starts.
        /// </summary>
        public const string ValidationStartTracingMessage = "Validation: saving the active document.";

        /// <summary>
        /// Trace line: the document was saved.
        /// </summary>
        public const string ValidationTracingMessageAfterSave = "Validation: the active document is saved.";

        /// <summary>
        /// Trace line: the old validation markers were removed.
        /// </summary>
        public const string ValidationMidTracingMessageResetValiidateation = "Validation: the previous validation markers are removed.";

        /// <summary>
        /// Trace line: the copy of the document is ready.
        /// </summary>
        public const string ValidationEndTracingMessage = "Validation: the document is ready to be sent.";

        /// <summary>
        /// Message: the files of a service answer could not be downloaded.
        /// </summary>
        public const string UnableToDownloadFiles = "Unable to download the files of the service.";

        /// <summary>
        /// Message: the service answered with warnings.
        /// </summary>
        public const string ValidationFinishedWithWarnings = "The validation finished with warnings.";

        /// <summary>
        /// Message: the service answered with neither success nor warnings.
        /// </summary>
        public const string ValidationHasFailed = "The validation has failed.";

        /// <summary>
        /// Message, followed by the file name: a downloaded file could not be opened.
        /// </summary>
        public const string UnableToOpenFile = "Unable to open the file ";

        /// <summary>
        /// Message: the validation report could not be shown.
        /// </summary>
        public const string UnableToShowValidationReport = "Unable to show the validation report.";

        /// <summary>
        /// Message: the validation markers could not be placed.
        /// </summary>
        public const string UnableToPlaceValidationOnDiagram = "Unable to place the validation results on the diagram.";

        /// <summary>
        /// Message: the preferences window could not be shown.
        /// </summary>
        public const string UnabletoShowPreferencesWindow = "Unable to show the preferences window.";

        /// <summary>
        /// File dialog filter of the publish service.
        /// </summary>
        public const string ProcessFileFilter = "Process files (*.xml)|*.xml|All files (*.*)|*.*";

        /// <summary>
        /// File dialog filter of the BPMN import service.
        /// </summary>
        public const string BpmnImportFilterType = "BPMN files (*.bpmn)|*.bpmn|All files (*.*)|*.*";

        /// <summary>
        /// File dialog filter of the file validation in a Visio older than 2013.
        /// </summary>
        public const string VisioValidateAllFilter = "Visio drawings (*.vsd)|*.vsd|All files (*.*)|*.*";

        /// <summary>
        /// File dialog filter of the file validation in Visio 2013.
        /// </summary>
        public const string VisioValidateAllFilter2013 = "Visio drawings (*.vsdx;*.vsd)|*.vsdx;*.vsd|All files (*.*)|*.*";

        /// <summary>
        /// File dialog filter of the Visio import service.
        /// </summary>
        public const string VisioAllFilter = "Visio drawings (*.vsdx;*.vsd)|*.vsdx;*.vsd|All files (*.*)|*.*";

        /// <summary>
        /// File dialog filter of the other services.
        /// </summary>
        public const string EAAllFilter = "Enterprise Architect files (*.eap;*.xmi;*.xml)|*.eap;*.xmi;*.xml|All files (*.*)|*.*";
    }
}
