// Stand-in for the Facebook sign-in and share plugin: signs in and shares as printed lines.
using System.Collections;
using UnityEngine;

/// <summary>
/// Login always succeeds at once; only a SHARETOUNLOCK share calls back, to DinoSelectionHandler if
/// one exists.
/// </summary>
public class FacebookHandler : MonoBehaviour
{
    public enum SignIn
    {
        SHARE,
        SHAREPOPUP,
        SHARETOUNLOCK
    }

    public static FacebookHandler Instance;
    public bool isInitialized;

    void Awake()
    {
        Instance = this;
    }

    public IEnumerator Initialize()
    {
        yield return null;
        isInitialized = true;
        Engine.Print("facebook: initialized");
        PluginManager.Instance.OnPluginInitializationCompleted();
    }

    public void Login(SignIn signIn)
    {
        Engine.Print("facebook: signed in");
        Engine.Print("facebook: shared (" + signIn + ")");
        if (signIn == SignIn.SHARETOUNLOCK && DinoSelectionHandler.Instance)
        {
            DinoSelectionHandler.Instance.ShareSuccess();
        }
    }
}
