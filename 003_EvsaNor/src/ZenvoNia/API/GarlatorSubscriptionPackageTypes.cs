// The add-in's own ZenvoNia.API.GarlatorSubscriptionPackageTypes (missing from the tree), written from its callers (InitiateCreateCommentAction).
namespace ZenvoNia.API
{
    /// <summary>
    /// SKUs of the subscription packages of the collaboration service.
    /// </summary>
    public static class GarlatorSubscriptionPackageTypes
    {
        /// <summary>
        /// SKU of the notation package, which adding a comment needs.
        /// </summary>
        public const string NOTATIONPACKAGE = "NOTATIONPACKAGE";
    }
}
