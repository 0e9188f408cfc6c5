/*
 * Forwards level-outcome pages and store purchases to UnityAnalyticsHandler.Instance, through one
 * scene-wide instance that Awake stores in the static Instance for callers to reach.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's analytics calls, handed on to UnityAnalyticsHandler.
/// </summary>
public class AnalyticsHandler : MonoBehaviour
{
    public static AnalyticsHandler Instance;

    public enum Page
    {
        Level_Failed,
        Level_Completed
    }

    void Awake()
    {
        Instance = this;
    }

    public void SetReachedPage(Page page, int level)
    {
        UnityAnalyticsHandler.Instance.TrackEvent(page);
    }

    public void TrackPurchase(Product product)
    {
        UnityAnalyticsHandler.Instance.TrackPurchase(product);
    }
}
