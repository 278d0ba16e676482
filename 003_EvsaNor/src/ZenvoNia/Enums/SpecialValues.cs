// The add-in's own ZenvoNia.Enums.SpecialValues (missing from the tree), written from its callers (AttributeEditorAction).
namespace ZenvoNia.Enums
{
    /// <summary>
    /// Property values with a meaning of their own, which the attribute editor writes in one spelling.
    /// </summary>
    public static class SpecialValues
    {
        /// <summary>
        /// Value that stands for a space.
        /// </summary>
        public const string SpaceValue = "space";

        /// <summary>
        /// Value that stands for no value.
        /// </summary>
        public const string NullValue = "null";
    }
}
