// The add-in's own EvsaNor.Constants.Constants (missing from the tree), written from its callers.
namespace EvsaNor.Constants
{
    /// <summary>
    /// General constants of the add-in: master names that the BPMN export compares with.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Master name of the text box shape (BpmnJsonExportPage compares a cached shape's master name with it).
        /// </summary>
        public const string TextBox = "TextBox";

        /// <summary>
        /// The default of the user value that lists the installed Visio plug-ins (UserMonitoringManager).
        /// </summary>
        public const string TRUE = "true";
    }
}
