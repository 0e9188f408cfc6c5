/*
 * Runs one gameplay scene. On Start it spawns the selected dino prefab and links it to the follow
 * camera, the gun and the handheld camera, activates the chosen level and hides the action
 * buttons. UI handlers pass eat, crush, throw and shoot taps to the current PlayerController and
 * move between the gameplay canvas and the resume, free-cash, level-complete, fail, pause and
 * tutorial pages through UIHandler. The pauseGame, isGameStarted and isGameFinished flags combine
 * into CanGamePlayResume, which other scripts poll. Every scene change writes its target to
 * StaticVariables.NextSceneToLoad and then loads the Loading scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

namespace BelvaBex
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so scripts such as HoverHelicopter find it null
        /// before this object wakes and after it is destroyed.
        /// </summary>
        public static GameManager Instance;


        /// <summary>
        /// Indexed by StaticVariables.Instance.SelectedDino minus one: selection 1 spawns Dinos[0].
        /// A selection of 0 or one above the array length throws.
        /// </summary>
        public GameObject[] Dinos;

        public enum ShootType
        {
            AutoShoot,
            Manual,
        }
        /// <summary>
        /// CheckShootType treats both modes the same way, and only Manual lets ShootButtonClick
        /// fire.
        /// </summary>
        public ShootType shootType = ShootType.Manual;


        public PlayerController CurrentPlayer;

        [HideInInspector]
        public bool pauseGame;

        [HideInInspector]
        public bool isGameStarted;

        [HideInInspector]
        public bool isGameFinished;

        public HandyCam handyCam;
        public UIHandler _UIHandler;

        [Header("Player Control Buttons")]
        public GameObject CrashButton;
        public GameObject EatButton;
        public GameObject ThrowButton;
        public GameObject WeaponTarget;
        public GameObject JoyStick;
        public GameObject PauseButton;
        public Button ShootButton;
        public Image HealthBar;

        [SerializeField] private Image SoundImage;

        [SerializeField] private Sprite SoundOnImage;

        [SerializeField] private Sprite SoundOffImage;

        [SerializeField] private Text RateText;

        [SerializeField] private Text ShareText;

        public GameObject CoinsPanal;

        [SerializeField] public Text CashText;

        [SerializeField] Transform ReviveContentPopup;

        [SerializeField] Transform FreeCashContentPopup;

        [SerializeField] private Animator DinoUpgradeText;

        /// <summary>
        /// Set by the first ShowLevelComplete call that finds internet, so the free-cash page
        /// appears at most once per scene load. The second call, from CloseFreeCashPage, goes
        /// straight to the level-complete page.
        /// </summary>
        private bool ShowFreeCashPageBeforeLevelComplete = false;


        /// <summary>
        /// True only while play has started, is not finished and is not paused. HoverHelicopter
        /// skips its whole LateUpdate while this is false.
        /// </summary>
        public bool CanGamePlayResume
        {
            get
            {
                return !pauseGame && isGameStarted && !isGameFinished;
            }
        }


        void Awake()
        {
            Instance = this;
            // Applies the stored sound state at once, so AudioListener.pause and the sound icon
            // agree before the first frame.
            InitialSoundCheck();
        }

        void OnDestroy()
        {
            Instance = null;
        }

        void OnEnable()
        {
            // Subscribed while enabled and removed in OnDisable, so the static event keeps no
            // handler on a disabled or destroyed manager.
            StaticVariables.cashUpdate += CoinsTextUpdate;

        }

        void OnDisable()
        {
            StaticVariables.cashUpdate -= CoinsTextUpdate;

        }


        void CoinsTextUpdate()
        {
            // When CashText is unassigned the update is skipped.
            if (CashText)
            {
                CashText.text = StaticVariables.Instance.GetCoins.ToString();
            }
        }


        void Start()
       {
            ActivatePlayerDino();
            DeactivateButtons();
            PluginManager.Instance.RequestInterstitial(0);
            // Writes the balance once at start; later changes arrive through cashUpdate.
            CoinsTextUpdate();
   
        }

        void DeactivateButtons()
        {
            CrashButton.SetActive(false);
            ThrowButton.SetActive(false);
            EatButton.SetActive(false);
            // The pause button is hidden only while StaticVariables reports help as available.
            if (StaticVariables.Instance.IsHelpAvailable)
            {
                if (PauseButton)
                {
                    PauseButton.SetActive(false);
                }
            }
        }

        public void ActivatePlayerDino()
        {
            // GunController sits on the dino prefab, so its Awake has already run inside
            // Instantiate. When the prefab has one, GunController.Instance then points to the new
            // dino's gun.
            GameObject mydino = Instantiate(Dinos[StaticVariables.Instance.SelectedDino - 1]);
            CameraController.Instance.target = mydino.transform;
            CameraController.Instance._playerController = mydino.GetComponent<PlayerController>();
            
            if (GunController.Instance)
            {
                GunController.Instance._cameraController = CameraController.Instance;
            }

            CurrentPlayer = mydino.GetComponent<PlayerController>();
            CurrentPlayer.gameManager = this;
            // The handheld camera follows the dino's crash object, not the dino root.
            handyCam.Target = CurrentPlayer._ObjectCrash.transform;
            if (CurrentPlayer.WithGun)
            {
                WeaponTarget.SetActive(true);
            }
            else
            {
                WeaponTarget.SetActive(false);
            }
            // The level is activated after the player exists. LevelPrefabIndex also picks the
            // LevelDetail entry that OnResumeSuccess reads.
            LevelManager.instance.ActivateLevel(StaticVariables.Instance.LevelPrefabIndex);

            CheckShootType();

        }

        public void Eat()
        {
            // Each action is ignored while the same action is still running, so repeated taps
            // don't restart it.
            if (CurrentPlayer.DinoEating)
            {
                return;
            }
            if (StaticVariables.Instance.IsHelpAvailable)
            {
                // When help is waiting at step 5, eating restores normal time and moves HelpCount
                // to 6. Retry on level 1 sets HelpCount to 0, and HelpManager sets it to 3 and 4.
                if (StaticVariables.HelpCount == 5)
                {
                    Time.timeScale = 1;
                    StaticVariables.HelpCount = 6;
                }
            }
            CurrentPlayer.Eat();
        }

        public void Crash()
        {
            if (CurrentPlayer.DinoCrashing)
            {
                return;
            }

            CurrentPlayer.Crush();
        }

        public void Throw()
        {
            if (CurrentPlayer.DinoThrowing)
            {
                return;
            }

            CurrentPlayer.ThrowObject();
        }

        public void ShootButtonClick()
        {
            // Fires only when a camera controller exists, the mode is Manual and the dino carries
            // a gun. CameraController performs the shot.
            if (CameraController.Instance)
            {
                if (shootType == ShootType.Manual)
                {
                    if (CurrentPlayer.WithGun)
                    {
                        CameraController.Instance.ManualShootButton();
                    }
                }
            }
        }

        void CheckShootType()
        {
            // The button is hidden only for gunless dinos and is never shown again here, so
            // otherwise its state comes from the scene.
            switch (shootType)
            {
                case ShootType.AutoShoot:
                    if (!CurrentPlayer.WithGun)
                    {
                        ShootButton.gameObject.SetActive(false);
                    }
                    break;
                case ShootType.Manual:
                    if (!CurrentPlayer.WithGun)
                    {
                        ShootButton.gameObject.SetActive(false);
                    }
                    break;
                default:
                    break;
            }
        }

        public void ShowLevelComplete()
        {
            _UIHandler.GamePlayCanvas(false);

            // Without internet the free-cash page is skipped entirely.
            if (!ShowFreeCashPageBeforeLevelComplete && PluginManager.Instance.isInternetAvailable)
            {
                ShowFreeCashPageBeforeLevelComplete = true;
                ShowFreeCashPage();
                return;
            }

            _UIHandler.LevelCompletePage(true);
            LevelComplete.Instance.OnLevelComplete();
            SoundManager.Instance.PlayLevelCompleteSound();
            PluginManager.Instance.ShowLevelComplete();
           
        }

        public void ShowFreeCashPage()
        {
            _UIHandler.GamePlayCanvas(false);
            _UIHandler.BeforeLevelComplete(true);

            // Claim-button availability is checked again each time the page opens.
            _UIHandler.BeforeLevelCompleteCanvas.GetComponent<FreeCashpage>().CheckClaimButtonAvailablity();

            CoinsPanal.SetActive(true);
            // While a banner shows, the popup content is moved to local x -245, y 0.
            if (ServerDataHandler.Instance.BaseData.isBannerAdAvailable)
            {
                AdmobHandler.Instance.ShowBannerView();
                FreeCashContentPopup.transform.localPosition = new Vector3(-245, 0, ReviveContentPopup.transform.position.z);
            }
        }

        public void CloseFreeCashPage()
        {
            _UIHandler.BeforeLevelComplete(false);
            if (ServerDataHandler.Instance.BaseData.isBannerAdAvailable)
            {
                AdmobHandler.Instance.HideBannerView();
            }
            // Runs ShowLevelComplete again. The flag is already set, so this time the
            // level-complete page opens.
            ShowLevelComplete();
        }

        public void ShowLevelFail()
        {
            _UIHandler.GamePlayCanvas(false);
            _UIHandler.LevelFailPage(true);
            
            // A fail can arrive while the resume page is still open, so it is closed here.
            if (_UIHandler.ResumePageCanvas.IsActive)
            {
                _UIHandler.ResumePageCanvas.Close();
            }

            SoundManager.Instance.PlayLevelFailSound();
            PluginManager.Instance.ShowLevelFail();
            StaticVariables.Instance.ResumeShowdOnce = false;
            CoinsPanal.SetActive(true);
        }

        public void ShowTutorialComplete()
        {
            _UIHandler.GamePlayCanvas(false);
            _UIHandler.TutorialComplete(true);
            // On level 2 with help available, saves HelpValue 1 and unlocks level 3 in GameData.
            if (StaticVariables.Instance.SelectedLevel == 2)
            {
                if (StaticVariables.Instance.IsHelpAvailable)
                {
                    GameDataHandler.Instance.GameData.HelpValue = 1;
                    GameDataHandler.Instance.GameData.UnlockedLevel = 3;
                }
            }
            // Reports full progress (100) for an achievement to Google Play Games.
            GooglePlayGamesHandler.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100);
            SoundManager.Instance.PlayLevelCompleteSound();
            PluginManager.Instance.ShowLevelComplete();
        }

        public void ShowResumePage()
        {
            if (ServerDataHandler.Instance.BaseData.isBannerAdAvailable)
            {
                AdmobHandler.Instance.ShowBannerView();
                ReviveContentPopup.transform.localPosition = new Vector3(-245, 0, ReviveContentPopup.transform.position.z);
            }
            CoinsPanal.SetActive(true);

            _UIHandler.GamePlayCanvas(false);
            _UIHandler.ResumePage(true);
            // Makes CanGamePlayResume false and stops the level timer. Unlike Pause, it leaves
            // Time.timeScale unchanged.
            pauseGame = true;
            LevelTimeManager.Instance.StartTimer = false;
        }

        public void WatchVideoToResume()
        {
            // Only requests rewarded ad 0 tagged "Resume"; this method does not resume play
            // itself.
            PluginManager.Instance.ShowRewardedVideoAd(0, "Resume");
        }

        public void ResumeWithCash()
        {
            

            // Costs 500 coins: a balance of exactly 500 succeeds and leaves 0. With less, only a
            // toast appears and the resume page stays open.
            if (StaticVariables.Instance.GetCoins >= 500)
            {
                StaticVariables.Instance.DeductCash(500);
                OnResumeSuccess();
            }
            else
            {
                BigCodeLibHandler.Instance.ShowToast("Insuffcient Cash");
            }



        }

        /// <summary>
        /// Undoes ShowResumePage: clears the pause flag, hides the page and banner, restarts the
        /// timer and the dino, and shows the gameplay canvas.
        /// </summary>
        public void OnResumeSuccess()
        {
            pauseGame = false;
            _UIHandler.ResumePage(false);
            if (ServerDataHandler.Instance.BaseData.isBannerAdAvailable)
            {
                AdmobHandler.Instance.HideBannerView();
            }

            // Guarantees at least half the level time. With LevelTime 120, a TargetTime of 20 is
            // raised to 60, while a TargetTime of 80 is left alone.
            if (LevelTimeManager.Instance.TargetTime <= LevelManager.instance.LevelDetail[StaticVariables.Instance.LevelPrefabIndex].LevelTime/2)
            {
                LevelTimeManager.Instance.TargetTime = LevelManager.instance.LevelDetail[StaticVariables.Instance.LevelPrefabIndex].LevelTime/2;
            }

            LevelTimeManager.Instance.StartTimer = true;
            CurrentPlayer.ResumePlayerDino();
            _UIHandler.GamePlayCanvas(true);
        }

        public void CloseResumePage()
        {
            _UIHandler.ResumePage(false);
            if (ServerDataHandler.Instance.BaseData.isBannerAdAvailable)
            {
                AdmobHandler.Instance.HideBannerView();
            }
            // Declining the resume leads straight to the fail page.
            ShowLevelFail();
        }




        public void Pause()
        {
            // Pause silences audio and freezes Time.timeScale; UnPause reverses both.
            AudioListener.pause = true;
            _UIHandler.PausePage(true);
            _UIHandler.GamePlayCanvas(false);
            pauseGame = true;
            Time.timeScale = 0;
        }

        public void UnPause()
        {
            // Applies the saved sound state instead of simply unpausing audio, so a player who
            // muted the game stays muted.
            InitialSoundCheck();
            Time.timeScale = 1;
            pauseGame = false;
            _UIHandler.PausePage(false);
            _UIHandler.GamePlayCanvas(true);

        }

        void InitialSoundCheck()
        {
            if (StaticVariables.SoundState)
            {
                AudioListener.pause = false;
                SoundImage.sprite = SoundOnImage;
            }
            else
            {
                SoundImage.sprite = SoundOffImage;
                AudioListener.pause = true;
            }
        }

        public void SoundButton()
        {
            // Flips the global sound setting, then reapplies it to AudioListener and the icon.
            if (StaticVariables.SoundState)
            {
                StaticVariables.SoundState = false;
            }
            else
            {
                StaticVariables.SoundState = true;
            }

            InitialSoundCheck();
        }


        public void CheckAndSetRateAndShareText()
        {
            // Both messages come from server-loaded BaseData, which must already be present.
            RateText.text = ServerDataHandler.Instance.BaseData.RatePopUp.message;
            ShareText.text = ServerDataHandler.Instance.BaseData.SharePopUp.message;
        }

        public void ShowDinoUpgradeText()
        {
            // Ignored while the text is showing, so repeated hits, such as every bullet reaching
            // HoverHelicopter.CheckVehicleHealth, don't restart it.
            if (DinoUpgradeText.gameObject.activeSelf)
            {
                return;
            }
            DinoUpgradeText.gameObject.SetActive(true);
            // Hides the text after the length of the animator's current layer-0 state, read at the
            // moment it is activated.
            Invoke("DisableText", DinoUpgradeText.GetCurrentAnimatorStateInfo(0).length);
        }

        void DisableText()
        {
            DinoUpgradeText.gameObject.SetActive(false);
        }

        public void ClaimCash()
        {
            // Adds a flat 500 cash.
            StaticVariables.Instance.AddCash(500,false);
        }

        public void WatchVideoToGet500Cash()
        {
            PluginManager.Instance.ShowRewardedVideoAd(0, "FreeCash");
        }

        #region Scene Loadings

        public void Retry()
        {
            // Time.timeScale is global and survives scene loads, so a scale of 0 set by Pause is
            // reset before leaving.
            if (Time.timeScale == 0)
            {
                Time.timeScale = 1;
            }
            if (StaticVariables.Instance.SelectedLevel == 1)
            {
                if (StaticVariables.Instance.IsHelpAvailable)
                {
                    // HelpCount 0 makes HelpManager show the first help step again after the
                    // reload.
                    StaticVariables.HelpCount = 0;
                }
            }
            // Reloads the current scene by way of the Loading scene.
            StaticVariables.NextSceneToLoad = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(SceneNames.Loading);
        }

        public void MoveToDinoSelection()
        {
            StaticVariables.NextSceneToLoad = SceneNames.DinoSelection;
            SceneManager.LoadScene(SceneNames.Loading);
        }

        public void Home(bool CallAd = false)
        {
            if (Time.timeScale == 0)
            {
                Time.timeScale = 1;
            }
            // The menu ad is shown only when the caller asks for it; the parameter defaults to
            // false.
            if (CallAd)
            {
                PluginManager.Instance.ShowMenuAd();   
            }

            StaticVariables.NextSceneToLoad = SceneNames.Menu;
            SceneManager.LoadScene(SceneNames.Loading);
        }

        public void RateUs()
        {
            PluginManager.Instance.RateUS();
            // After 1.4 seconds, RateAndShareClose closes the popups and goes to the menu.
            Invoke("RateAndShareClose", 1.4f);
        }

        public void ShareUs()
        {
            FacebookHandler.Instance.Login(FacebookHandler.SignIn.SHAREPOPUP);
            Invoke("RateAndShareClose", 1.4f);
        }

        /// <summary>
        /// Closes whichever of the rate and share popups is open, then loads the menu through the
        /// Loading scene.
        /// </summary>
        public void RateAndShareClose()
        {
            if (_UIHandler.RatePopup.IsActive)
            {
                _UIHandler.RatePopup.Close();
            }

            if (_UIHandler.SharePopup.IsActive)
            {
                _UIHandler.SharePopup.Close();
            }

            StaticVariables.NextSceneToLoad = SceneNames.Menu;
            SceneManager.LoadScene(SceneNames.Loading);
        }


        #endregion

        public void ShowMoreGames()
        {
            PluginManager.Instance.MoreGames(null);
        }


        public void TutorialCompleteButtonClick()
        {
            StaticVariables.NextSceneToLoad = SceneNames.Menu;
            SceneManager.LoadScene(SceneNames.Loading);
        }

        public void PlayButtonSound()
        {
            // Plays the sound only if a SoundManager exists in the scene.
            if (SoundManager.Instance)
            {
                SoundManager.Instance.PlayButtonSound();
            }
        }


    }
}
