// The add-in's own Constants of the embedded browser (missing from the tree), written from its caller
// CustomCefApp. The script text is the add-in's own: it is not in the tree, so this one is written anew
// (see the summary).
namespace ZenvoNia.WebBrowser
{
    /// <summary>
    /// Constants of the embedded Chromium browser: the command-line switch of the proxy and the parts of
    /// the JavaScript extension that CustomCefApp registers in every page. The extension publishes the
    /// names of the add-in's JavaScriptCallable methods as visioAddin.methods and keeps a "has changes"
    /// flag that a page sets through visioAddin.changed(), reads through visioAddin.getHasChanges() and
    /// clears through visioAddin.activateAfterLink().
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Chromium switch that sets the proxy (--proxy-server).
        /// </summary>
        public const string CefProxyName = "proxy-server";

        /// <summary>
        /// Name under which the extension is registered.
        /// </summary>
        public const string JavascriptExtensionName = "v8/visioAddin";

        /// <summary>
        /// Separator put between the method names.
        /// </summary>
        public const string JavascriptExtensionSplitDelimiter = ",";

        /// <summary>
        /// Quote put on both sides of the joined method names, making them a script string.
        /// </summary>
        public const string JavascriptExtensionParams = "'";

        /// <summary>
        /// Start of the extension; the quoted method names follow it.
        /// </summary>
        public const string JavascriptExtensionCode = "var visioAddin = visioAddin || {};\nvisioAddin.methods = ";

        /// <summary>
        /// Splits the method names and starts the change notification function.
        /// </summary>
        public const string JavascriptExtensionCodeChanged = ".split('" + JavascriptExtensionSplitDelimiter + "');\n"
            + "visioAddin.hasChanges = false;\n"
            + "visioAddin.changed = function () {";

        /// <summary>
        /// Body and end of the change notification function.
        /// </summary>
        public const string JavascriptExtensionCodeChangedChange = " visioAddin.hasChanges = true; };\n";

        /// <summary>
        /// Function that tells whether the page has changes.
        /// </summary>
        public const string JavascriptHasChangesCode = "visioAddin.getHasChanges = function () { return visioAddin.hasChanges; };\n";

        /// <summary>
        /// Function that clears the change flag once the page is activated after a link.
        /// </summary>
        public const string JavascriptActivateAfterLink = "visioAddin.activateAfterLink = function () { visioAddin.hasChanges = false; };\n";
    }
}
