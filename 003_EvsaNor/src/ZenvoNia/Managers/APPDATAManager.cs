namespace ZenvoNia.Managers
{
    /// <summary>
    /// Settings that the add-in keeps for the user in the application-data folder (through
    /// <see cref="ZenvoNia.Models.Configuration"/>'s user values).
    /// </summary>
    public static class APPDATAManager
    {
        /// <summary>
        /// The user's settings.
        /// </summary>
        public static readonly Settings settings = new Settings();

        /// <summary>
        /// The settings, read from the user's values each time they are asked for.
        /// </summary>
        public class Settings
        {
            /// <summary>
            /// The elements of the extended stencil that the user has on display (a json array),
            /// or null when there are none.
            /// </summary>
            public string DisplayExtendedStencil
            {
                get { return ZenvoNia.Models.Configuration.Instance.GetUserValue(nameof(DisplayExtendedStencil), null); }
            }
        }
    }
}
