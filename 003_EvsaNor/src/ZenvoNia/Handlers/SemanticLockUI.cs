// The add-in's own ZenvoNia.Handlers.SemanticLockUI (missing from the tree), written from its callers (AttributeEditorAction).
namespace ZenvoNia.Handlers
{
    /// <summary>
    /// Names of the attribute groups that the attribute editor treats apart.
    /// </summary>
    public static class SemanticLockUI
    {
        /// <summary>
        /// Child name of the attachments of an element.
        /// </summary>
        public const string attachmentProp = "attachment";

        /// <summary>
        /// Child name of the semantic links of an element.
        /// </summary>
        public const string semanticLinkProp = "semanticLink";
    }
}
