/*
 * Runs the menu's opening sequence on timers: the intro animation on this object plays only while
 * MenuAnimCompleted is unset, the menu opens after one second, the door sound plays at five, and
 * the dinosaur is sent to idle at 9.5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using BelvaBex;
public class MenuDinoIntro : MonoBehaviour
{
    public Transform Dinosuar;
    Animator Anim;
    [SerializeField]
    AudioSource DoorSource;
    void Start()
    {
        if (!StaticVariables.Instance.MenuAnimCompleted)
        {
            StaticVariables.Instance.MenuAnimCompleted = true;
        }
        else
        {
            GetComponent<Animator>().enabled = false;
        }        
        Anim = Dinosuar.GetComponent<Animator>();
        Invoke("DisableWalk", 9.5f);
        Invoke("PlayDoorSound", 5f);
        Invoke("CheckForLevelSelection", 1f);
    }

    void PlayDoorSound()
    {
        DoorSource.Play();
    }

    void CheckForLevelSelection()
    {
        // Clearing the flag makes level selection open only once; the menu buttons open in either
        // branch.
        if (StaticVariables.Instance.OpenLevelSelection)
        {
            StaticVariables.Instance.OpenLevelSelection = false;
            MenuPageHandler.Instance.OpenLevelSelection();
            MenuPageHandler.Instance.MenuPage.Open();
        }
        else
        {
            MenuPageHandler.Instance.MenuPage.Open();
        }
    }

    void DisableWalk()
    {
        Anim.SetTrigger("Idle");
    }
}
