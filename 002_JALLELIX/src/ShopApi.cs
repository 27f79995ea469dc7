/*
 * Wraps the shop endpoints: product listing, receipt-based product purchase, point-item listing
 * (all items or one category) and point-item purchase. Each method only builds a path, plus a
 * PurchaseReceipt body for store purchases, and hands it to the NetworkApi GET or POST helpers,
 * returning the pending ApiRequest. Ids are formatted into the path, so BuyShopPointItems(5) posts
 * to "/point_items/purchase/5" with a null body.
 */
using System;
using JALLELIX.Api.Response;
using JALLELIX.Api.Request;

namespace JALLELIX
{
    public class ShopApi : NetworkApi
    {
        protected const string GET_SHOP_PRODUCTS = "/shopitems";
        protected const string BUY_SHOP_PRODUCT = "/shopitems/purchase";
        protected const string GET_SHOP_POINT_ITEMS = "/point_items";
        protected const string GET_SHOP_POINT_CATEGORY_ITEM = "/point_items/{0}";
        protected const string BUY_SHOP_POINT_ITEMS = "/point_items/purchase/{0}";

        /// <summary>
        /// Returns the non-generic ApiRequest, so no response type is bound here.
        /// </summary>
        public ApiRequest GetShopProductList()
        {
            return GetRequest(GET_SHOP_PRODUCTS, null);
        }

        public ApiRequest<UserPoint> BuyShopProduct(string receipt, string signature)
        {
            PurchaseReceipt param = new PurchaseReceipt();
            param.receipt = receipt;
            param.signature64 = signature;
            return PostRequest<UserPoint>(BUY_SHOP_PRODUCT, param);
        }

        public ApiRequest<PointItemList> GetShopPointItemList()
        {
            return GetRequest<PointItemList>(GET_SHOP_POINT_ITEMS, null);
        }

        public ApiRequest<PointItemList> GetShopPointCaterogyItemList(int pointItemCategory)
        {
            string url = String.Format(GET_SHOP_POINT_CATEGORY_ITEM, pointItemCategory);
            return GetRequest<PointItemList>(url, null);
        }

        public ApiRequest<PointItemPurchase> BuyShopPointItems(int itemId)
        {
            string url = String.Format(BUY_SHOP_POINT_ITEMS, itemId);
            return PostRequest<PointItemPurchase>(url, null);
        }
    }
}
