/*
 * Forwards page events and store purchases to Unity Analytics.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class UnityAnalyticsHandler : MonoBehaviour
{
    public static UnityAnalyticsHandler Instance;
    // Use this for initialization
    void Start()
    {
        Instance = this;
    }

    public void TrackEvent(AnalyticsHandler.Page page)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(page.ToString());
    }

    public void TrackPurchase(Product product)
    {
        // Records the product id with its store-localised price and ISO currency code.
        UnityEngine.Analytics.Analytics.Transaction(product.definition.id, product.metadata.localizedPrice, product.metadata.isoCurrencyCode);
    }
}
