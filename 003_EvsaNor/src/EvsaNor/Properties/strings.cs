// The add-in's own EvsaNor.Properties.strings (missing from the tree), written from its callers (RepositoryManager).
namespace EvsaNor.Properties
{
    /// <summary>
    /// String resources of the managers.
    /// </summary>
    public static class strings
    {
        /// <summary>
        /// Message of the exception thrown when the repository manager is initialized twice.
        /// </summary>
        public const string RepositoryManagerAlreadyInitialized = "The repository manager is already initialized.";

        /// <summary>
        /// Message of the exception thrown when the repository manager is used before it is initialized.
        /// </summary>
        public const string RepositoryManagerNotInitialized = "The repository manager is not initialized.";
    }
}
