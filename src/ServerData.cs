using System;
using System.Collections.Generic;

/// <summary>
/// Ad networks named by the server's ad lists, in the order their numbers are sent.
/// </summary>
public enum ADS
{
    VUNGLE,
    UNITY,
    ADMOB,
    IRONSOURCE
}

public enum RequestPage
{
    Game_Page
}

[Serializable]
public class MenuAd
{
}

[Serializable]
public class Discount
{
    public bool isAvailable;
    public string DisCountText;
}

[Serializable]
public class ExitPage
{
}

[Serializable]
public class MiniMoreGames
{
}

[Serializable]
public class Promo
{
}

[Serializable]
public class Share
{
}

[Serializable]
public class RatePopUp
{
    public string message;
    public List<int> levelNumbers;
}

[Serializable]
public class SharePopUp
{
    public string message;
    public List<int> levelNumbers;
}

[Serializable]
public class AdsDelay
{
    public float LevelFailedDelay;
    public float LevelCompletedDelay;
    public float AdToAdDelay;
}
