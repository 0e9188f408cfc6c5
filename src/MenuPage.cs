/*
 * Hides the menu buttons on load and, when Open is called, slides them into place one after
 * another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BelvaBex;
using UnityEngine.SceneManagement;
public class MenuPage : MonoBehaviour
{
    public GameObject[] Buttons;
    private float direction=1000f;
    private void Awake()
    {
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].SetActive(false);
        }
    }

    public void Open()
    {
        StartCoroutine(ShowButtons(0.4f));
    }

    IEnumerator ShowButtons(float delay)
    {
        // After 0.4 seconds, each button appears 0.1 seconds after the previous one.
        yield return new WaitForSeconds(delay);
        for (int i = 0; i < Buttons.Length; i++)
        {
            // Indices 0 to 4 slide in from 1000 units right, later ones from the left; the field
            // keeps -1000 afterwards, so a second Open brings every button from the left.
            if(i > 4)
            {
                direction = -1000f;
            }
            iTween.MoveFrom(Buttons[i], iTween.Hash("x", direction, "time", 0.25f, "easeType", iTween.EaseType.easeOutBack, "islocal", true,"IgnoreTimeScale",true));
            Buttons[i].SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
