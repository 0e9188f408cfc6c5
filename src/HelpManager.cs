/*
 * Shows tutorial hints. SetHelpArrowAndText displays one HelpProperties entry's text and loops its
 * arrow between two local positions with iTween. Awake picks the entry from
 * StaticVariables.HelpCount; on level 2 it starts at entry 3 and switches to entry 4 after seven
 * seconds.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// One hint step. helpProperties is indexed by HelpCount values, so this file reads entries 0, 3
/// and 4.
/// </summary>
[System.Serializable]
public class HelpProperties
{
    public string HelpText;
    public Vector3 IntialArrowPosition;
    public Vector3 EndingArrowPosition;
    public float ArrowRotation;
    public bool IsArrowRequired=true;
}

public class HelpManager : MonoBehaviour
{
    public static HelpManager Instance;
    public Transform Arrow;
    public Text HelpText;

    [SerializeField] GameObject ArrowAnim;


    public HelpProperties[] helpProperties;

    void Awake()
    {
        // Without help the object is deactivated, but the rest of Awake still runs: Instance is
        // set and the HelpCount checks still apply.
        if (!StaticVariables.Instance.IsHelpAvailable)
        {
            gameObject.SetActive(false);
        }
        Instance = this;

        if (StaticVariables.Instance.SelectedLevel == 2)
        {
            if (StaticVariables.Instance.IsHelpAvailable)
            {
                StaticVariables.HelpCount = 3;
            }
        }

        if (StaticVariables.HelpCount == 0)
        {
            SetHelpArrowAndText(0);
        }

        if (StaticVariables.HelpCount == 3)
        {
            SetHelpArrowAndText(3);
            Invoke("ChangeHelpForSecondLevel", 7);
        }
    }

    void ChangeHelpForSecondLevel()
    {
        // HelpCount advances only if it is still 3; entry 4 is shown either way.
        if (StaticVariables.HelpCount == 3)
        {
            StaticVariables.HelpCount = 4;
        }
        SetHelpArrowAndText(4);
    }

    public void SetHelpArrowAndText(int _helpcount)
    {
        // Stops any running arrow tween before showing the new step.
        iTween.Stop(Arrow.gameObject);
        HelpText.text = helpProperties[_helpcount].HelpText;
        if (_helpcount == 3)
        {
            // The extra arrow animation is shown only for step 3.
            ArrowAnim.SetActive(true);
        }
        else
        {
            ArrowAnim.SetActive(false);
        }
        if (helpProperties[_helpcount].IsArrowRequired)
        {
            Arrow.gameObject.SetActive(true);
            Arrow.transform.rotation = Quaternion.Euler(Arrow.transform.rotation.x, Arrow.transform.rotation.y, helpProperties[_helpcount].ArrowRotation);
            Arrow.transform.localPosition = helpProperties[_helpcount].IntialArrowPosition;
            // Loops between the start and end local positions every 0.75 s, ignoring timeScale so
            // it keeps moving while time is frozen.
            iTween.MoveTo(Arrow.gameObject, iTween.Hash
                (
               "position", helpProperties[_helpcount].EndingArrowPosition,
               "time", 0.75f,
               "loopType", iTween.LoopType.pingPong,
               "islocal", true,
               "easeType", iTween.EaseType.linear,
               "IgnoreTimeScale", true
               ));
        }
        else
        {
            Arrow.gameObject.SetActive(false);
        }
    }

    public void DeactivateHelpProperties()
    {
        HelpText.text = string.Empty;
        Arrow.gameObject.SetActive(false);
    }
}
