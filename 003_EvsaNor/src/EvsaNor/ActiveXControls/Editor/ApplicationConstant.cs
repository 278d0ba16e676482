// The add-in's own EvsaNor.ActiveXControls.Editor.ApplicationConstant (missing from the tree), written from its callers (DocumentUpgrader).
namespace EvsaNor.ActiveXControls.Editor
{
    /// <summary>
    /// Keys of the application values of the add-in.
    /// </summary>
    public static class ApplicationConstant
    {
        /// <summary>
        /// App value key of the product name (the command bar reads the same key).
        /// </summary>
        public const string APPLICATION_NAME = "ProductName";
    }
}
