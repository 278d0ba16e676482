// The add-in's own EvsaNor.BpmnImportExport.Export.BpmnType (missing from the tree), written from its callers (BpmnJsonExportPage).
namespace EvsaNor.BpmnImportExport.Export
{
    /// <summary>
    /// BPMN element types that the BPMN export treats apart.
    /// </summary>
    public static class BpmnType
    {
        /// <summary>
        /// Master name (start) and stencil id of a choreography task; the master is named "Choreography Task".
        /// </summary>
        public const string CHOREOGRAPHY_TASK = "Choreography Task";
    }
}
