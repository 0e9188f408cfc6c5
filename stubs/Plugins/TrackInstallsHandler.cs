// Stand-in for the install-tracking plugin: initialises and reports back.
using System.Collections;
using UnityEngine;

/// <summary>
/// Inititialize only waits one frame and reports back to PluginManager.
/// </summary>
public class TrackInstallsHandler : MonoBehaviour
{
    public static TrackInstallsHandler Instance;
    public bool isInitialized;

    void Awake()
    {
        Instance = this;
    }

    public IEnumerator Inititialize()
    {
        yield return null;
        isInitialized = true;
        Engine.Print("trackinstalls: initialized");
        PluginManager.Instance.OnPluginInitializationCompleted();
    }
}
