/*
 * Holds mission display elements for the in-game panel and the mission page, and hides them all on
 * load for other code to show.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MissionPanal : MonoBehaviour
{
    public static MissionPanal Instance;
    public GameObject[] MissionTargets;
    public GameObject[] MissionTargetsOnPage;
    public Text[] MissionTexts;
    public Text[] MissionCountTextsOnPage;
    public Text[] MissionTextOnPage;
    public GameObject[] TickMarks;
    public Text SurviveText,SurviveTextOnPage;
    public GameObject MissionTargetText;
    public GameObject MissionPanalOnPage;
    private void Awake()
    {
        Instance = this;
        // MissionTargetsOnPage and TickMarks are read with the same index, so each needs at least
        // as many entries as MissionTargets.
        for (int i = 0; i < MissionTargets.Length; i++)
        {
            MissionTargets[i].SetActive(false);
            MissionTargetsOnPage[i].SetActive(false);
            TickMarks[i].SetActive(false);
        }
        MissionTargetText.SetActive(false);
        SurviveText.gameObject.SetActive(false);
    }
}
