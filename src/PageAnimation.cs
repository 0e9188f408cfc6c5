using UnityEngine;

/// <summary>
/// A popup page: Open shows it, scaling in unless instant; Close hides it.
/// </summary>
public class PageAnimation : MonoBehaviour
{
    public bool IsActive
    {
        get { return gameObject.activeSelf; }
    }

    public void Open(bool instant)
    {
        gameObject.SetActive(true);
        if (!instant)
        {
            iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easeType", iTween.EaseType.spring));
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
