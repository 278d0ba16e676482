// The add-in's own EvsaNor.Actions.BpmnServices (missing from the tree), written from its callers (VisioExecuteServiceAction).
namespace EvsaNor.Actions
{
    /// <summary>
    /// SKUs of the BPMN services that get a file dialog filter of their own.
    /// </summary>
    public static class BpmnServices
    {
        /// <summary>
        /// SKU of the publish service.
        /// </summary>
        public const string PublishServiceSku = "PublishServiceSku";

        /// <summary>
        /// SKU of the BPMN import service.
        /// </summary>
        public const string BpmnImport = "BpmnImport";
    }
}
