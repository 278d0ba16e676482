// The add-in's own ZenvoNia.Utils.GlobalConstants (missing from the tree), written from its callers (DocumentUpgrader, TextVisitor, VisioExecuteServiceAction).
namespace ZenvoNia.Utils
{
    /// <summary>
    /// Constants shared by the add-in: plain characters and separators, the yes value of the user settings,
    /// the document version cell, the upgrade namespace and the XPaths of a service answer.
    /// </summary>
    public static class GlobalConstants
    {
        /// <summary>
        /// The empty string.
        /// </summary>
        public const string EMPTY_STRING = "";

        /// <summary>
        /// Text of a missing value.
        /// </summary>
        public const string NULL = "null";

        /// <summary>
        /// Dot, the separator of a file extension.
        /// </summary>
        public const string DOT = ".";

        /// <summary>
        /// Double quotation mark, put on both sides of a Visio string formula.
        /// </summary>
        public const string DOUBLE_QUOTATION_MARK = "\"";

        /// <summary>
        /// Separator of the parts of the document version cell (DocumentUpgrader splits it on ';').
        /// </summary>
        public const string ARRAY_SEPARATOR = ";";

        /// <summary>
        /// Line break.
        /// </summary>
        public const string NEW_LINE = "\r\n";

        /// <summary>
        /// Separator of the parts of a file path.
        /// </summary>
        public static readonly string DIRECTORY_SEPARATOR = System.IO.Path.DirectorySeparatorChar.ToString();

        /// <summary>
        /// User value that switches an option on: the add-in keeps its yes/no settings as "1"/"0" (the command bar reads EnableGZIPCompression against "1").
        /// </summary>
        public const string YES = "1";

        /// <summary>
        /// Extension of a Visio drawing.
        /// </summary>
        public const string VISIO_EXTENSION = ".vsd";

        /// <summary>
        /// Master name under which a page sheet is upgraded (UpgradeToVersionBase calls Upgrade_Page for it).
        /// </summary>
        public const string PAGE_MASTER_NAME = "Page";

        /// <summary>
        /// Namespace of the version upgrades (To4_3_1 ... To5_0_3) that DocumentUpgrader finds by reflection.
        /// </summary>
        public const string UPGRADE_NAMESPACE_NAME = "EvsaNor.Upgrade.Versions";

        /// <summary>
        /// Document sheet cell that holds the diagram version ("<first>;<upgrade version>"), as VisioMacroUtil reads it.
        /// </summary>
        public const string DOCUMENT_VISIO_VERSION = "Prop.Document_VisioVersion";

        /// <summary>
        /// XPath of the success element of a service answer.
        /// </summary>
        public const string XML_PATH_TO_SUCCESS = "//Success";

        /// <summary>
        /// XPath of the warning element of a service answer.
        /// </summary>
        public const string XML_PATH_TO_WARNING = "//Warning";

        /// <summary>
        /// XPath (with the log namespace prefix of VisioConstant.NS_PREFIX) of a notification entry in a service answer.
        /// </summary>
        public const string XML_PATH_TO_NOTIFICATION = "//log:LogEntry[@Severity='Notification']";
    }
}
