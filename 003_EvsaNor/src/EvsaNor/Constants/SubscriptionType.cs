// The add-in's own EvsaNor.Constants.SubscriptionType (missing from the tree), written from its callers.
namespace EvsaNor.Constants
{
    /// <summary>
    /// Subscription SKUs that the comment actions check with UserInfo.HasSubscription.
    /// </summary>
    public static class SubscriptionType
    {
        /// <summary>
        /// The read-only subscription: a user who has it may read comment threads.
        /// </summary>
        public const string ReadOnly = "ReadOnly";
    }
}
