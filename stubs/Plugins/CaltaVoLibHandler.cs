// Stand-in for the maker's native library: toasts, the loading spinner and the web view, as printed lines.
using UnityEngine;

public class CaltaVoLibHandler : MonoBehaviour
{
    public static CaltaVoLibHandler Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ShowToast(string message)
    {
        Engine.Print("toast: " + message);
    }

    public void ShowLoading()
    {
        Engine.Print("loading: shown");
    }

    public void DismissLoading()
    {
        Engine.Print("loading: dismissed");
    }

    public void LoadWebView()
    {
        Engine.Print("webview: loaded");
    }
}
