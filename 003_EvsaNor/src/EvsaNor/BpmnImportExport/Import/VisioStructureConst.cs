// The add-in's own EvsaNor.BpmnImportExport.Import.VisioStructureConst (missing from the tree), written from its callers (BpmnJsonImportDoc).
namespace EvsaNor.BpmnImportExport.Import
{
    /// <summary>
    /// Cells of the Visio structure that the BPMN import links with.
    /// </summary>
    public static class VisioStructureConst
    {
        /// <summary>
        /// Page sheet cell that holds the BPMN id of the page (BpmnJsonImportPage.Import writes it).
        /// </summary>
        public const string BPMN_shape_id = "User.visPageSysPropsIcon";
    }
}
