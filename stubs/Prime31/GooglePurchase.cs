// Stand-in for Prime31's GooglePurchase: one purchase in the Google Play inventory (product id and state).
namespace Prime31
{
    public class GooglePurchase
    {
        public enum GooglePurchaseState
        {
            Purchased,
            Canceled,
            Refunded
        }

        public string productId { get; private set; }
        public GooglePurchaseState purchaseState { get; private set; }

        internal GooglePurchase(string productId, GooglePurchaseState purchaseState)
        {
            this.productId = productId;
            this.purchaseState = purchaseState;
        }

        public override string ToString()
        {
            return "productId: " + productId + ", purchaseState: " + purchaseState;
        }
    }
}
