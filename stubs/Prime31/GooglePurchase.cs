// Stand-in for Prime31's billing records GooglePurchase and GoogleSkuInfo.
using System;
using Newtonsoft.Json;

public class GooglePurchase
{
    public string packageName = "local.game";
    public string orderId;
    public string productId;
    public string developerPayload;
    public string type = "inapp";
    public long purchaseTime;
    public int purchaseState;
    public string purchaseToken;
    public string signature = "";
    public string originalJson;

    public GooglePurchase() { }

    /// <summary>
    /// Builds a purchase locally: the order id and token are fresh random GUIDs and the signature
    /// stays empty, unlike a Google Play purchase, which the store signs.
    /// </summary>
    internal GooglePurchase(string sku, string payload)
    {
        productId = sku;
        developerPayload = payload ?? "";
        orderId = "local." + Guid.NewGuid().ToString("N");
        purchaseToken = Guid.NewGuid().ToString("N");
        purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        originalJson = JsonConvert.SerializeObject(new { orderId, packageName, productId, purchaseTime, purchaseState, developerPayload, purchaseToken });
    }

    public override string ToString()
    {
        return string.Format("<GooglePurchase> productId: {0}, orderId: {1}, purchaseState: {2}", productId, orderId, purchaseState);
    }
}

public class GoogleSkuInfo
{
    public string title;
    public string price = "";
    public string type;
    public string description = "";
    public string productId;

    public override string ToString() { return string.Format("<GoogleSkuInfo> productId: {0}, title: {1}", productId, title); }
}
