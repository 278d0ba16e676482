// The add-in's own EvsaNor.BpmnImportExport.Export.ElementProperty (missing from the tree), written from its callers (BpmnJsonExportPage).
namespace EvsaNor.BpmnImportExport.Export
{
    /// <summary>
    /// Cells of a BPMN shape and its page that the BPMN export reads.
    /// </summary>
    public static class ElementProperty
    {
        /// <summary>
        /// Cell that tells whether the message of a choreography task is unspecified.
        /// </summary>
        public const string IsUnspecifiedML = "Prop.IsUnspecifiedML";

        /// <summary>
        /// Cell that holds the participant reference of a choreography task.
        /// </summary>
        public const string ParticipantRef = "Prop.ParticipantRef";

        /// <summary>
        /// Cell of the loop type of a choreography task (a row that the 4.3.1 upgrade keeps).
        /// </summary>
        public const string LoopType = "Prop.ChoreographyActivity_LoopType";

        /// <summary>
        /// Cell of the fill colour (the export reads FillForegnd the same way).
        /// </summary>
        public const string FillFormat = "FillForegnd";

        /// <summary>
        /// Cell of the page height.
        /// </summary>
        public const string PageHeight = "PageHeight";
    }
}
