// Stand-in for the Google Play Games plugin: signs in, loads the saved game as the cloud would, reports achievements as printed lines.
using System.Collections;
using UnityEngine;

public class GooglePlayGamesHandler : MonoBehaviour
{
    public enum SignInType
    {
        NONE,
        LEADERBOARD,
        ACHEIVMENTS
    }

    public static GooglePlayGamesHandler Instance;
    public bool isInitialized;

    void Awake()
    {
        Instance = this;
    }

    public IEnumerator Initialize()
    {
        yield return null;
        GameDataHandler.Instance.NoInternetLoadGameData();
        isInitialized = true;
        Engine.Print("googleplay: initialized, saved game loaded");
        PluginManager.Instance.OnDataLoaded();
    }

    public void SignIn(SignInType type)
    {
        Engine.Print("googleplay: signed in" + (type == SignInType.NONE ? "" : ", showing " + type));
    }

    public void ReportProgress(string achievementId, double progress)
    {
        Engine.Print("googleplay: achievement " + achievementId + " " + progress);
    }
}
