// The add-in's own EvsaNor.ActiveXControls.Editor.MasterName (missing from the tree), written from its callers (DocumentUpgrader).
namespace EvsaNor.ActiveXControls.Editor
{
    /// <summary>
    /// Row names and values of the document sheet cells that the document upgrade adds, and the mark of a
    /// master that bundles other masters.
    /// </summary>
    public static class MasterName
    {
        /// <summary>
        /// Visio TRUE, the value of a set boolean cell.
        /// </summary>
        public const string TRUE = "TRUE";

        /// <summary>
        /// Visio FALSE, the value of a cleared boolean cell.
        /// </summary>
        public const string FALSE = "FALSE";

        /// <summary>
        /// Row name of the document property that asks for an upgrade without questions.
        /// </summary>
        public const string SILENT_UPGRADE = "SilentUpgrade";

        /// <summary>
        /// Row name of the document property that holds the diagram version.
        /// </summary>
        public const string DOCUMENT__VISIO_VERSION = "Document_VisioVersion";

        /// <summary>
        /// Mark in the EventDrop formula of a master whose sub-shapes are masters of their own.
        /// </summary>
        public const string BEGIN_MASTERS_LIST = "BEGIN_MASTERS_LIST";
    }
}
