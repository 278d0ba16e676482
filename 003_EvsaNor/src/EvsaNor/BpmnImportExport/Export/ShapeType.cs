// The add-in's own EvsaNor.BpmnImportExport.Export.ShapeType (missing from the tree), written from its callers (BpmnJsonExportPage).
namespace EvsaNor.BpmnImportExport.Export
{
    /// <summary>
    /// Values of the BPMN shape cells that the BPMN export treats apart.
    /// </summary>
    public static class ShapeType
    {
        /// <summary>
        /// Participant reference formula of a choreography task without participant.
        /// </summary>
        public const string NoneParticipant = "NoneParticipant";
    }
}
