// Stand-in for Prime31's GoogleSkuInfo: the store's details of one product (id and formatted price).
namespace Prime31
{
    public class GoogleSkuInfo
    {
        public string productId { get; private set; }
        public string price { get; private set; }

        internal GoogleSkuInfo(string productId, string price)
        {
            this.productId = productId;
            this.price = price;
        }
    }
}
