using UnityEngine;

namespace BelvaBex
{
    public class UIHandler : MonoBehaviour
    {
        public static UIHandler Instance;
        public PageAnimation BeforeLevelCompleteCanvas, ResumePageCanvas, RatePopup, SharePopup;

        void Awake()
        {
            Instance = this;
        }

        public void GamePlayCanvas(bool show)
        {
        }

        public void LevelCompletePage(bool show)
        {
        }

        public void BeforeLevelComplete(bool show)
        {
        }

        public void LevelFailPage(bool show)
        {
        }

        public void ResumePage(bool show)
        {
        }

        public void PausePage(bool show)
        {
        }

        public void TutorialComplete(bool show)
        {
        }

        public void RatePage(bool show)
        {
        }

        public void SharePage(bool show)
        {
        }

        public void MissionPage(bool show)
        {
        }
    }
}
