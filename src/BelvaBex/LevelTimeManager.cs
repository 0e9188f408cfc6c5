/*
 * Counts down the level's time limit and ends the level when it runs out. LevelManager sets the
 * limit, StartGameTimer starts the count, and Update shows the remaining minutes and seconds on
 * the normal or the survival text.
 */
using UnityEngine;
using UnityEngine.UI;
namespace BelvaBex
{
    public class LevelTimeManager : MonoBehaviour
    {
        public static LevelTimeManager Instance;
        [HideInInspector]
        public bool StartTimer;
        int minutes;
        int seconds;
        [HideInInspector]
        public float TargetTime;
        public Text TimerText;
        public Text SurviveTimer;
        public GameObject TimerObject;
        bool surviveTask;
        private void Awake()
        {
            Instance = this;
            TimerObject.SetActive(false);
        }
        public void SetLevelTime(float time)
        {
            TargetTime = time;
        }
        private void Update()
        {
            if (StartTimer)
            {
                TargetTime -= Time.deltaTime;
                if (TargetTime <= 0)
                {
                    StartTimer = false;
                    // When time runs out, a survival level is won; any other level offers the
                    // resume page or fails.
                    if (surviveTask)
                    {
                        GameManager.Instance.ShowLevelComplete();
                    }
                    else
                    {
                        // ResumeShowdOnce is set here, so the resume page appears only on the
                        // first timeout with internet; later timeouts fail the level.
                        if (PluginManager.Instance.isInternetAvailable && !StaticVariables.Instance.ResumeShowdOnce)
                        {
                            StaticVariables.Instance.ResumeShowdOnce = true;
                            GameManager.Instance.ShowResumePage();
                        }
                        else
                        {
                            GameManager.Instance.ShowLevelFail();
                        }
                    }
                    return;
                }
                // 125.4 seconds gives minutes 2 and seconds 5, shown as "2:05".
                minutes = Mathf.FloorToInt(TargetTime / 60F);
                seconds = Mathf.FloorToInt(TargetTime - minutes * 60);
                if (!surviveTask)
                {
                    TimerText.text = string.Format("{0:0}:{1:00}", minutes, seconds);
                }
                else
                {
                    SurviveTimer.text = string.Format("{0:0}:{1:00}", minutes, seconds);
                }
            }
        }
        public void StartGameTimer()
        {
            // Survival levels leave the timer panel hidden from Awake and write to SurviveTimer
            // instead.
            if (!TargetManager.Instance.IsSurviveTask)
            {
                TimerObject.SetActive(true);
                // Slides the panel in from 200 units left of its local position.
                iTween.MoveFrom(TimerObject, iTween.Hash("x", -200, "time", 0.5f, "easeType", iTween.EaseType.easeOutBack, "islocal", true));
                StartTimer = true;
            }
            else
            {
                surviveTask = true;
                StartTimer = true;
            }
            GameManager.Instance.isGameStarted = true;
        }
    }
}
