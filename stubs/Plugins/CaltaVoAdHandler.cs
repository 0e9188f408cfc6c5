// Stand-in for the maker's own ad plugin: initialises and reports back.
using System.Collections;
using UnityEngine;

public class CaltaVoAdHandler : MonoBehaviour
{
    public static CaltaVoAdHandler Instance;
    public bool isIntialized;

    void Awake()
    {
        Instance = this;
    }

    public IEnumerator Initialize()
    {
        yield return null;
        isIntialized = true;
        Engine.Print("caltavoads: initialized");
        PluginManager.Instance.OnPluginInitializationCompleted();
    }
}
