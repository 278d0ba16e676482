namespace ZenvoNia.Models
{
    /// <summary>
    /// Helpers for any value.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// The value as text; an empty string for null.
        /// </summary>
        public static string ToSafeString(this object value)
        {
            return value == null ? string.Empty : value.ToString();
        }
    }
}
