// The add-in's own EvsaNor.ActiveXControls.Editor.PropertyValues (missing from the tree), written from its callers (DocumentUpgrader).
namespace EvsaNor.ActiveXControls.Editor
{
    /// <summary>
    /// Cell names of the properties that the add-in keeps on shapes and documents.
    /// </summary>
    public static class PropertyValues
    {
        /// <summary>
        /// Cells of the document sheet.
        /// </summary>
        public static class DocumentPropertyKeys
        {
            /// <summary>
            /// Cell of the property that asks for an upgrade without questions.
            /// </summary>
            public const string SILENT_UPGRADE = "Prop." + MasterName.SILENT_UPGRADE;
        }
    }
}
