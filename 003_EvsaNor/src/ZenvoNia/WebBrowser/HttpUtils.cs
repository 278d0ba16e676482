namespace ZenvoNia.WebBrowser
{
    /// <summary>
    /// Formats used when building HTTP requests by hand.
    /// </summary>
    public static class HttpUtils
    {
        /// <summary>
        /// The number format of a multipart boundary's unique part: hexadecimal.
        /// </summary>
        public const string StringFormat = "x";
    }
}
