/*
 * Fills the shop's price labels from store product data and passes buy and rewarded-video button
 * presses to the purchase and ad handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPage : MonoBehaviour
{
    public Text[] PriceTexts;
    void Awake()
    {
        
        if(PluginManager.Instance.isInternetAvailable)
        {
            // Label i shows the price of product i, so PriceTexts must not be longer than the
            // product list; when offline the labels keep their designed text.
            for (int i = 0; i < PriceTexts.Length; i++)
                PriceTexts[i].text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[i].ProductID].price;
        }
    }

    public void BuyProduct(int index)
    {
        InappPurchaseHandler.Instance.PurchaseProduct(InappPurchaseHandler.Instance.InAppProducts[index].ProductID);
    }

    public void WatchVideofor1000()
    {
        PluginManager.Instance.ShowRewardedVideoAd(0, "ShopPack");
    }
}
