/*
 * Settles a finished level: advances saved unlock progress when the newest unlocked level was
 * played, shows score and reward, credits cash and reports achievements. Next then routes the
 * player to level 2 during help, to a rate or share prompt, or back to the menu's level selection
 * via the loading scene; the other handlers are button callbacks for sharing, ads and purchases.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
namespace BelvaBex
{
    public class LevelComplete : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null once this scene's instance is gone.
        /// </summary>
        public static LevelComplete Instance;
        [SerializeField]
        Text ScoreText;
        [SerializeField]
        Text RewardText;
        [SerializeField]
        GameObject UnlockAllDinosButton;

        [SerializeField]
        Button RewardButton;
        private void Awake()
        {
            Instance = this;
        }
        private void OnDestroy()
        {
            Instance = null;
        }
        public void OnLevelComplete()
        {
            int unlockedLevel = GameDataHandler.Instance.GameData.UnlockedLevel;
            // Progress moves only when the newest unlocked level is completed; replaying an older
            // one changes nothing.
            if (StaticVariables.Instance.SelectedLevel == unlockedLevel)
            {
                // Checked before the increment, so the report fires when finishing level 22 or
                // later as the newest unlocked level.
                if (GameDataHandler.Instance.GameData.UnlockedLevel >= 22)
                {
                    GooglePlayGamesHandler.Instance.ReportProgress("ACHIEVEMENT_ID_ALL_LEVELS", 100.0f);
                }
                GameDataHandler.Instance.GameData.UnlockedLevel = unlockedLevel + 1;
            }
            ScoreText.text = StaticVariables.Instance.Score.ToString();
            // Score 1200 on level 3 gives 1200 + 1000 = 2200, shown here and credited on the next
            // line.
            RewardText.text = (StaticVariables.Instance.Score + ReturnLevelScore).ToString();
            StaticVariables.Instance.AddCash(StaticVariables.Instance.Score + ReturnLevelScore,true);
            if (GameDataHandler.Instance.CheckAllDinosUnlocked)
            {
                UnlockAllDinosButton.SetActive(false);
            }
            GameManager.Instance.CoinsPanal.SetActive(true);
            switch (StaticVariables.Instance.SelectedLevel)
            {
                case 7:
                    GooglePlayGamesHandler.Instance.ReportProgress("ACHIEVEMENT_ID_LEVEL_7", 100);
                    break;
                case 12:
                    GooglePlayGamesHandler.Instance.ReportProgress("ACHIEVEMENT_ID_LEVEL_12", 100);
                    break;
            }
        }
        /// <summary>
        /// Bonus of 500 per level above the first: level 1 gives 0, level 4 gives 1500.
        /// </summary>
        int ReturnLevelScore
        {
            get
            {
                return (StaticVariables.Instance.SelectedLevel - 1) * 500;
            }
        }
        public void Next()
        {          
            if(StaticVariables.Instance.SelectedLevel == 1 && StaticVariables.Instance.IsHelpAvailable)
            {
                StaticVariables.Instance.SelectedLevel = 2;
                StaticVariables.NextSceneToLoad = StaticVariables.Instance.ReturnGamePlayScene;
                SceneManager.LoadScene(SceneNames.Loading);
            }
            else if (ServerDataHandler.Instance.BaseData.RatePopUp.levelNumbers.Contains(StaticVariables.Instance.SelectedLevel - 2))
            {
                UIHandler.Instance.LevelCompletePage(false);
                UIHandler.Instance.RatePage(true);
            }
            else if (ServerDataHandler.Instance.BaseData.SharePopUp.levelNumbers.Contains(StaticVariables.Instance.SelectedLevel - 2))
            {
                UIHandler.Instance.LevelCompletePage(false);
                UIHandler.Instance.SharePage(true);
            }
            else
            {
                // MenuDinoIntro reads and clears this flag to open level selection.
                StaticVariables.Instance.OpenLevelSelection = true;
                StaticVariables.NextSceneToLoad = SceneNames.Menu;
                SceneManager.LoadScene(SceneNames.Loading);
            }
            GameManager.Instance.CoinsPanal.SetActive(false);
        }
        public void Share()
        {
            FacebookHandler.Instance.Login(FacebookHandler.SignIn.SHARE);
        }
        public void WatsupShare()
        {
            BigCodeLibHandler.Instance.WhatsAppShare();
        }
        public void FreeCash()
        {
            PluginManager.Instance.ShowRewardedVideoAd(0, "FreeCash");
        }

        public void BuyUnlockAllDinos()
        {
            // The product list must have an entry at index 8.
            InappPurchaseHandler.Instance.PurchaseProduct(InappPurchaseHandler.Instance.InAppProducts[8].ProductID);
        }

        public void RewardButtonClick()
        {
            PluginManager.Instance.ShowRewardedVideoAd(0, "DoubleReward");
        }

        public void RewardSuccess()
        {
            Debug.Log("RewardSuccess");
            // Credits the same amount as OnLevelComplete again; the button is then disabled so it
            // cannot be claimed twice.
            StaticVariables.Instance.AddCash(StaticVariables.Instance.Score + ReturnLevelScore, false);
            RewardButton.interactable = false;
        }
    }
}
