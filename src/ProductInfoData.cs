/*
 * Holds a store product's ID and price strings and joins symbol with price for display.
 */
using UnityEngine;

public class ProductInfoData
{
    public string platformProductId;
    public string realPrice;
    public string currencyCode;
    public string currencySymbol;



    /// <summary>
    /// Concatenates without a separator, e.g. "$" and "4.99" give "$4.99".
    /// </summary>
    public string GetAllShowInfo()
    {
        return currencySymbol + realPrice;
    }



}
