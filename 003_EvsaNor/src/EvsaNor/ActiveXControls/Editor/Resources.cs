// The add-in's own EvsaNor.ActiveXControls.Editor.Resources (missing from the tree), written from its callers (DocumentUpgrader).
// Not in a namespace EvsaNor.Resources: that namespace would hide every Resources class from the EvsaNor.* callers.
namespace EvsaNor.ActiveXControls.Editor
{
    /// <summary>
    /// String resources of the document upgrade: its messages and progress texts.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Message of the exception thrown when the upgrader is used before it is created.
        /// </summary>
        public const string VisioModuleManagerIsNotInitialized = "The document upgrader is not initialized.";

        /// <summary>
        /// Message of the exception thrown when the upgrader is created twice.
        /// </summary>
        public const string VisioModuleManagerIsAlreadyInitialized = "The document upgrader is already initialized.";

        /// <summary>
        /// Upgrade question, part 1; the document name follows it.
        /// </summary>
        public const string VisioUpgradeMessage1 = "The document ";

        /// <summary>
        /// Upgrade question, part 2; the document version follows it.
        /// </summary>
        public const string VisioUpgradeMessage2 = " has version ";

        /// <summary>
        /// Upgrade question, part 3; the latest version follows it.
        /// </summary>
        public const string VisioUpgradeMessage3 = ". Do you want to upgrade it to version ";

        /// <summary>
        /// Upgrade question, part 4.
        /// </summary>
        public const string VisioUpgradeMessage4 = "?";

        /// <summary>
        /// Message: the document cannot be upgraded here.
        /// </summary>
        public const string UpgradesAreNotSupportedForThisEnvironment = "This document is too old to be upgraded in this version of Visio.";

        /// <summary>
        /// Progress title, followed by the document name.
        /// </summary>
        public const string UpgradeingDocument = "Upgrading the document ";

        /// <summary>
        /// Progress text, followed by the master name.
        /// </summary>
        public const string UpgradeingMaster = "Upgrading the master ";
    }
}
