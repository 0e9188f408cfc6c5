/*
 * Loads the scene named in StaticVariables.NextSceneToLoad after a one-second pause and shows its
 * progress on a bar and text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Loading : MonoBehaviour
{
    private AsyncOperation asyncOperation;
    public Text LoadingText;
    public Image LoadingBar;
    void Start()
    {
        StartCoroutine(LoadNextScene(1f));
        LoadingBar.fillAmount = 0;
        LoadingText.text = "Loading 0%";
    }
    IEnumerator LoadNextScene(float delay)
    {
        yield return new WaitForSeconds(delay);
        // With no scene name set, the coroutine ends and the screen stays at 0%.
        if (StaticVariables.NextSceneToLoad == string.Empty)
        {
            yield break;
        }
        asyncOperation = SceneManager.LoadSceneAsync(StaticVariables.NextSceneToLoad);
        yield return asyncOperation;
    }
    private void Update()
    {
        if (asyncOperation != null)
        {
            // Unity's async progress holds at 0.9 until activation, so adding 0.1 lets the bar
            // fill: progress 0.45 shows 55%.
            LoadingBar.fillAmount = asyncOperation.progress + 0.1f;
            LoadingText.text = "Loading " + (int)(LoadingBar.fillAmount * 100) + "%";
        }
    }
}
