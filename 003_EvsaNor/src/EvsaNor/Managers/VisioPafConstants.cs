// The add-in's own EvsaNor.Managers.VisioPafConstants (missing from the tree), written from its callers (VisioPafManager).
namespace EvsaNor.Managers
{
    /// <summary>
    /// Constants of the process editor (PAF) manager: its messages, the window title, the cells that hold the
    /// process editor data and the XML names used to remove a deleted shape's data object from it.
    /// </summary>
    public static class VisioPafConstants
    {
        /// <summary>
        /// Namespace that the process editor windows are looked up with.
        /// </summary>
        public const string PAF_NAMESPACE = "PAF_NAMESPACE";

        /// <summary>
        /// Message of the exception thrown when the manager is initialized twice.
        /// </summary>
        public const string MULTIPLE_MANAGER_ERROR = "The process editor manager is already initialized.";

        /// <summary>
        /// Message of the exception thrown when the manager is used before it is initialized.
        /// </summary>
        public const string NO_MANAGER_ERROR = "The process editor manager is not initialized.";

        /// <summary>
        /// Caption of the process editor window (PafEditorWindow.GetWindowTitle).
        /// </summary>
        public const string PANEL_TITLE = "Process Management";

        /// <summary>
        /// Question asked when a document with unsaved process editor changes closes.
        /// </summary>
        public const string PAF_DOC_SAVE = "The process editor has changes that are not saved. Do you want to save the document?";

        /// <summary>
        /// Title of that question.
        /// </summary>
        public const string PAF_DOC_SAVE_TITLE = "Process Management";

        /// <summary>
        /// Shape cell that holds the id of the shape's process editor data object.
        /// </summary>
        public const string PAF_DATA_OBJECT_ID = "User.PafDataObjectId";

        /// <summary>
        /// Document sheet cell that holds the process editor data (Base64 XML).
        /// </summary>
        public const string VISIO_PANEL_DATA = "User.PafData";

        /// <summary>
        /// Document sheet cell that the export reads the process editor data from; the same cell as VISIO_PANEL_DATA.
        /// </summary>
        public const string PAF_DOC_DATA = "User.PafData";

        /// <summary>
        /// Quote put on both sides of a Visio string formula.
        /// </summary>
        public const string FORMULA_STR_PREFIX = "\"";

        /// <summary>
        /// Prefix bound to the namespace of the process editor data.
        /// </summary>
        public const string PAF_OBJ_NS_PREFIX = "paf";

        /// <summary>
        /// Start of the attribute that declares a prefixed namespace.
        /// </summary>
        public const string XMLNS_PREFIX = "xmlns:";

        /// <summary>
        /// Attribute that declares the default namespace.
        /// </summary>
        public const string XMLNS = "xmlns";

        /// <summary>
        /// XPath start of the data object elements with a given id; the quoted id formula follows it.
        /// </summary>
        public const string PAF_OBJ_SELECTOR = "//" + PAF_OBJ_NS_PREFIX + ":*[@id=";

        /// <summary>
        /// XPath end of the data object selector.
        /// </summary>
        public const string PAF_OBJ_SELECTOR_END = "]";
    }
}
