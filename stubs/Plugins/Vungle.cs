// Stand-in for the Vungle ads SDK: init reports back, loadAd makes a placement playable (unless HasFill is off), playAd finishes with a completed view.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs
{
    public bool IsCompletedView;
}

public static class Vungle
{
    public static event Action onInitializeEvent;
    public static event Action<string, bool> adPlayableEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    static HashSet<string> playable = new HashSet<string>();
    /// <summary>Whether the network has an ad to give.</summary>
    public static bool HasFill = true;

    public static void init(string appId, string[] placements)
    {
        playable.Clear();
        Engine.Print("vungle: initialized " + appId);
        onInitializeEvent?.Invoke();
    }

    public static bool isAdvertAvailable(string placementID)
    {
        return playable.Contains(placementID);
    }

    public static void loadAd(string placementID)
    {
        if (HasFill)
        {
            playable.Add(placementID);
        }
        Engine.Print("vungle: " + (HasFill ? "loaded " : "no fill for ") + placementID);
        adPlayableEvent?.Invoke(placementID, HasFill);
    }

    public static void playAd(string placementID)
    {
        playable.Remove(placementID);
        Engine.Print("ad: vungle " + placementID + " shown");
        onAdFinishedEvent?.Invoke(placementID, new AdFinishedEventArgs { IsCompletedView = true });
    }

    public static void onPause()
    {
    }

    public static void onResume()
    {
    }
}
