// The add-in's own EvsaNor.Upgrade.VersionConstant (missing from the tree), written from its callers (DocumentUpgrader).
namespace EvsaNor.Upgrade
{
    /// <summary>
    /// Versions of the document upgrade: the starting version and the first value of the document version cell.
    /// </summary>
    public static class VersionConstant
    {
        /// <summary>
        /// Version the latest upgrade is looked for from; lower than every upgrade (the first is 4.3.1).
        /// </summary>
        public const string INITIAL_UPGRADE_VERSION = "4.0.0";

        /// <summary>
        /// Separator of a version written as the upgrade classes are named (4_3_1); a version cell that holds one is reset to
        /// INITIAL_VERSION_FORMULA before the upgrade version is written (cells written as "&lt;first&gt;;&lt;upgrade version&gt;" keep their first part).
        /// </summary>
        public const string VERSION_SEPARATOR = "_";

        /// <summary>
        /// Formula of a new document version cell: "<first>;<upgrade version>", split on ';' by DocumentUpgrader.
        /// </summary>
        public const string INITIAL_VERSION_FORMULA = "\"4.0.0;4.0.0\"";
    }
}
