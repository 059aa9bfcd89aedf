// Stand-in for the platform payment SDK. It knows no products unless a test adds some, keeps each
// order it is given and answers unpaid: nothing is credited and no purchase event fires.
using System.Collections.Generic;

public static class PaySDK
{
    public static readonly Dictionary<string, ProductInfoData> Products = new Dictionary<string, ProductInfoData>();
    public static readonly List<object[]> Orders = new List<object[]>();

    public static ProductInfoData GetProductInfo(string platformProductId)
    {
        ProductInfoData info;
        return Products.TryGetValue(platformProductId, out info) ? info : null;
    }

    /// <summary>
    /// Keeps the order and returns false: the payment is never made.
    /// </summary>
    public static bool Pay(params object[] order)
    {
        Orders.Add(order);
        return false;
    }
}
