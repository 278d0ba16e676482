// The add-in's own EvsaNor.Properties.Resources (missing from the tree), written from its callers (AcceleratorsWrapper, BpmnJsonImportPage).
namespace EvsaNor.Properties
{
    /// <summary>
    /// String resources of the accelerators window and the BPMN import: texts, accelerator types, script
    /// function names, cell names and master names.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Message: the service offers no accelerator.
        /// </summary>
        public const string NoAccelerator = "No accelerator is available.";

        /// <summary>
        /// Title of the accelerators window.
        /// </summary>
        public const string Ttl_Accelerators = "Accelerators";

        /// <summary>
        /// Address of the accelerators page.
        /// </summary>
        public const string urlAccelerators = "urlAccelerators";

        /// <summary>
        /// Cell that marks a shape as metadata, which the used frameworks do not select.
        /// </summary>
        public const string PropName_Metadata = "Prop.Metadata";

        /// <summary>
        /// Text of the placeholder item, which is not dragged.
        /// </summary>
        public const string Placeholder = "Placeholder";

        /// <summary>
        /// Accelerator type of the standards.
        /// </summary>
        public const string Standards = "Standards";

        /// <summary>
        /// Accelerator type of the scope.
        /// </summary>
        public const string Scope = "Scope";

        /// <summary>
        /// Accelerator type of a category.
        /// </summary>
        public const string Category = "Category";

        /// <summary>
        /// Accelerator type of the controls.
        /// </summary>
        public const string Controls = "Controls";

        /// <summary>
        /// Accelerator type of the metadata.
        /// </summary>
        public const string Metadata = "Metadata";

        /// <summary>
        /// Script function of the page that shows the used frameworks.
        /// </summary>
        public const string js_UpdateFeature = "UpdateFeature";

        /// <summary>
        /// Script function of the page that reactivates its view.
        /// </summary>
        public const string js_active = "active";

        /// <summary>
        /// Value of a framework's appliesTo for a business process.
        /// </summary>
        public const string Noun_BusinesssProcess = "Business Process";

        /// <summary>
        /// Event type of a choreography conversation.
        /// </summary>
        public const string Choreography_Conversation = "Choreography_Conversation";

        /// <summary>
        /// Event type of a choreography task.
        /// </summary>
        public const string Choreography_Task = "Choreography_Task";

        /// <summary>
        /// Event type of a choreography sub-process.
        /// </summary>
        public const string Choreography_Subprocess = "Choreography_Subprocess";

        /// <summary>
        /// Cell of the border of a choreography shape.
        /// </summary>
        public const string cellBorder = "LineWeight";

        /// <summary>
        /// Cell of the left margin of a choreography shape.
        /// </summary>
        public const string CellLeftMargin = "LeftMargin";

        /// <summary>
        /// Double border size formula of a choreography shape.
        /// </summary>
        public const string borderSizeDouble = "2 pt";

        /// <summary>
        /// Master name of the administration shape, taken from the document rather than the stencil.
        /// </summary>
        public const string MasterNameBmAdmin = "MasterNameBmAdmin";

        /// <summary>
        /// Master name of the event shapes, which take their text from the label.
        /// </summary>
        public const string MasterNameEvents = "MasterNameEvents";
    }
}
