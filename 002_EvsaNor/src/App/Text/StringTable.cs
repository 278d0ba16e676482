// Stand-in for the add-in's hidden-string class App.Text.StringTable: the encoded data is not in
// the tree, so each member returns its own name (../shared/DESIGN.md, "Hidden strings").
// Equal strings stay equal and distinct ones distinct; nothing is decoded.
namespace App.Text
{
    /// <summary>
    /// Keeps no state: each member is a static method without arguments that returns a string
    /// literal, so calls have no side effects and repeat the same result.
    /// </summary>
    public static class StringTable
    {
        /// <summary>
        /// String literals are interned, so two calls to one member return the same instance, and
        /// both == and ReferenceEquals hold between the results.
        /// </summary>
        public static string GetString16() { return "GetString16"; }
        public static string GetString22() { return "GetString22"; }
        public static string GetString129() { return "GetString129"; }
        public static string GetString147() { return "GetString147"; }
        public static string GetString150() { return "GetString150"; }
        public static string GetString208() { return "GetString208"; }
        public static string GetString215() { return "GetString215"; }
        public static string GetString216() { return "GetString216"; }
        public static string GetString217() { return "GetString217"; }
        public static string GetString218() { return "GetString218"; }
        public static string GetString219() { return "GetString219"; }
        public static string GetString220() { return "GetString220"; }
        public static string GetString221() { return "GetString221"; }
        public static string GetString222() { return "GetString222"; }
        public static string GetString223() { return "GetString223"; }
        public static string GetString224() { return "GetString224"; }
        public static string GetString225() { return "GetString225"; }
        public static string GetString307() { return "GetString307"; }
        public static string GetString308() { return "GetString308"; }
        public static string GetString309() { return "GetString309"; }
        public static string GetString348() { return "GetString348"; }
        /// <summary>
        /// The named members work like the numbered ones, each returning its own name;
        /// DialogTitle(), for example, gives "DialogTitle".
        /// </summary>
        public static string ButtonPanelName() { return "ButtonPanelName"; }
        public static string CloseButtonName() { return "CloseButtonName"; }
        public static string DescriptionLabelText() { return "DescriptionLabelText"; }
        public static string DialogName() { return "DialogName"; }
        public static string DialogTitle() { return "DialogTitle"; }
        /// <summary>
        /// Being methods rather than const fields, these values are not copied into callers at
        /// compile time, so a changed return value reaches them without rebuilding the calling
        /// assemblies.
        /// </summary>
        public static string FilesPanelName() { return "FilesPanelName"; }
    }
}
