// Stand-in for the Vungle ads SDK: init reports back, loadAd makes a placement playable, playAd finishes with a completed view.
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
        playable.Add(placementID);
        Engine.Print("vungle: loaded " + placementID);
        adPlayableEvent?.Invoke(placementID, true);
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
