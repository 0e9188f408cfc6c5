/*
 * Holds the gameplay canvas and each overlay page, opening or closing every page through one
 * helper that always animates the open. Some pages have side effects. Closing the mission page
 * starts the level timer. The level-fail page sets GameManager's isGameFinished to whether it is
 * shown. Opening the rate or share popup refreshes their texts through GameManager.
 */
using UnityEngine;

namespace BelvaBex
{
    /// <summary>
    /// Shows and hides the gameplay canvas and the pages laid over it.
    /// </summary>
    public class UIHandler : MonoBehaviour
    {
        public static UIHandler Instance;
        public GameObject GamePlay;
        public PageAnimation MissionCanvas, PauseCanvas, ResumePageCanvas, BeforeLevelCompleteCanvas, LevelCompleteCanvas, LevelFailCanvas, TutorialCompleteCanvas, RatePopup, SharePopup;

        void Awake()
        {
            Instance = this;
        }

        void Show(PageAnimation page, bool show)
        {
            if (show)
            {
                // Open is always called with instant false, so every page scales in over 0.3
                // seconds, while closing hides it at once.
                page.Open(false);
            }
            else
            {
                page.Close();
            }
        }

        public void GamePlayCanvas(bool show)
        {
            GamePlay.SetActive(show);
        }

        /// <summary>
        /// Closing the mission page starts the level.
        /// </summary>
        public void MissionPage(bool show)
        {
            Show(MissionCanvas, show);
            if (!show)
            {
                LevelTimeManager.Instance.StartGameTimer();
            }
        }

        public void PausePage(bool show)
        {
            Show(PauseCanvas, show);
        }

        public void ResumePage(bool show)
        {
            Show(ResumePageCanvas, show);
        }

        public void BeforeLevelComplete(bool show)
        {
            Show(BeforeLevelCompleteCanvas, show);
        }

        public void LevelCompletePage(bool show)
        {
            Show(LevelCompleteCanvas, show);
        }

        /// <summary>
        /// A failed level is over: enemies and the dino stop.
        /// </summary>
        public void LevelFailPage(bool show)
        {
            // Hiding the fail page also sets isGameFinished back to false.
            GameManager.Instance.isGameFinished = show;
            Show(LevelFailCanvas, show);
        }

        public void TutorialComplete(bool show)
        {
            Show(TutorialCompleteCanvas, show);
        }

        public void RatePage(bool show)
        {
            Show(RatePopup, show);
            if (show)
            {
                // The texts are refreshed after the popup is opened, so they are written onto the
                // now-active page.
                GameManager.Instance.CheckAndSetRateAndShareText();
            }
        }

        public void SharePage(bool show)
        {
            Show(SharePopup, show);
            if (show)
            {
                GameManager.Instance.CheckAndSetRateAndShareText();
            }
        }
    }
}
