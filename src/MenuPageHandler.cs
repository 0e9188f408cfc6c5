/*
 * Runs the main menu: opens and closes its pages, keeps the coin text in step with cash changes,
 * scrolls the level-selection panel and toggles global sound. Opening level selection sets icon
 * sprites from saved progress and scrolls toward the newest level, and SelectLevel stores the
 * chosen level before loading dinosaur selection through the loading scene. The remaining handlers
 * forward button presses to sign-in, rating, promo and privacy actions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using BelvaBex;

public class MenuPageHandler : MonoBehaviour
{
    public static MenuPageHandler Instance;
    public MenuPage MenuPage;
    public PageAnimation SettingsPage, LevelSelection, StorePage, ShopPage, DailyBonus;
    [Header("Level Selection Properties")]
    public Transform LevelSelectionPanal;
    public Vector3 CurrentPanalPosition = Vector3.zero;
    public Text CoinsText;
    RectTransform rectTransform;
    public float PanalMoveValue;
    public Image[] Levels;
    public Sprite Locked, Unlocked;

    public Image SoundButtonImage;
    public Sprite[] SoundButtonImages;

    /// <summary>
    /// Subscribed only while enabled, so a disabled menu receives no cash updates.
    /// </summary>
    private void OnEnable()
    {
        StaticVariables.cashUpdate += CoinsTextUpdate;
    }
    private void OnDisable()
    {
        StaticVariables.cashUpdate -= CoinsTextUpdate;
    }
    void CoinsTextUpdate()
    {
        if (CoinsText)
        {
            CoinsText.text = StaticVariables.Instance.GetCoins.ToString();
        }
    }
    private void Awake()
    {
        Instance = this;
        rectTransform = LevelSelectionPanal.GetComponent<RectTransform>();
        InitialSoundCheck();
    }
    private void Start()
    {
        // Raises a cash update so the coin text shows the current amount on load.
        StaticVariables.UpdateCash();
    }

    public void OpenLevelSelection()
    {
        // With help available, level selection is skipped and level 1 starts through dinosaur
        // selection.
        if (StaticVariables.Instance.IsHelpAvailable)
        {
            StaticVariables.Instance.SelectedLevel = 1;
            StaticVariables.NextSceneToLoad = SceneNames.DinoSelection;
            SceneManager.LoadScene(SceneNames.Loading);
            return;
        }
        if (LevelSelection)
        {
            LevelSelection.Open(false);
        }
        CheckForLevelUnlock();
    }
    public void CloseLevelSelection()
    {
        if (LevelSelection)
        {
            LevelSelection.Close();
        }
    }

    public void OpenSettingsPage()
    {
        if (SettingsPage)
        {
            SettingsPage.Open(false);
        }
    }
    public void CloseSettingsPage()
    {
        if (SettingsPage)
        {
            SettingsPage.Close();
        }
    }

    public void OpenStorePage()
    {
        if (StorePage)
        {
            StorePage.Open(false);
        }
    }
    public void CloseStorePage()
    {
        if (StorePage)
        {
            StorePage.Close();
        }
    }

    public void OpenShopPage()
    {
        // IsActive keeps an already open shop from being opened again.
        if (ShopPage && !ShopPage.IsActive)
        {
            ShopPage.Open(false);
        }
    }
    public void CloseShopPage()
    {
        if (ShopPage)
        {
            ShopPage.Close();
        }
    }

    public void CheckForLevelUnlock()
    {
        // Scrolling restarts from 0 on each check, so repeated opens do not add up offsets.
        PanalMoveValue = 0;
        // Icons sit two below level numbers: UnlockedLevel 5 gives 3, so icons 0 to 2 show as
        // unlocked.
        int unlockedIcons = GameDataHandler.Instance.GameData.UnlockedLevel - 2;
        for (int i = 0; i < Levels.Length; i++)
        {
            if (i < unlockedIcons)
            {
                Levels[i].sprite = Unlocked;
            }
            else
            {
                Levels[i].sprite = Locked;
            }
            // Scrolls one 320-unit page for each i below unlockedIcons - 1, e.g. 3 unlocked icons
            // call NextButton twice, to -640.
            if (i < unlockedIcons - 1)
            {
                NextButton();
            }
            
        }
    }

    private void LateUpdate()
    {
        if (LevelSelection.IsActive)
        {
            CurrentPanalPosition = LevelSelectionPanal.transform.localPosition;
            CurrentPanalPosition.x = PanalMoveValue;
            // Eases only x toward PanalMoveValue by deltaTime * 10 of the gap per frame, about a
            // sixth at 60 fps.
            LevelSelectionPanal.transform.localPosition = Vector3.Lerp(LevelSelectionPanal.transform.localPosition, CurrentPanalPosition, Time.deltaTime * 10);
        }
    }
    public void NextButton()
    {
        // Stops one page short of the panel's width: width 1600 allows offsets down to -1280, four
        // steps from 0.
        if (PanalMoveValue <= -rectTransform.rect.width + 320)
        {
            return;
        }
        PanalMoveValue -= 320f;
    }

    public void PrevButton()
    {
        // Never scrolls right of the starting offset 0.
        if (PanalMoveValue >= 0)
        {
            return;
        }
        PanalMoveValue += 320f;
    }

    public void SelectLevel(int levelNumber)
    {
        // Button numbers are two below level numbers, so 0 selects level 2; levels above
        // UnlockedLevel are ignored.
        levelNumber += 2;
        if (levelNumber > GameDataHandler.Instance.GameData.UnlockedLevel)
        {
            return;
        }
        StaticVariables.Instance.SelectedLevel = levelNumber;
        StaticVariables.NextSceneToLoad = SceneNames.DinoSelection;
        SceneManager.LoadScene(SceneNames.Loading);
    }

    void InitialSoundCheck()
    {
        // SoundState true means audio on, shown with image 1; AudioListener.pause silences all
        // audio.
        if(StaticVariables.SoundState)
        {
            AudioListener.pause = false;
            SoundButtonImage.sprite = SoundButtonImages[1];
        }
        else
        {
            SoundButtonImage.sprite = SoundButtonImages[0];
            AudioListener.pause = true;
        }
    }

    public void SoundButton()
    {
        // Flips the flag and applies it at once, in the same way InitialSoundCheck does on load.
        if (StaticVariables.SoundState)
        {
            StaticVariables.SoundState = false;
            AudioListener.pause = true;
            SoundButtonImage.sprite = SoundButtonImages[0];
        }
        else
        {
            StaticVariables.SoundState = true;
            SoundButtonImage.sprite = SoundButtonImages[1];
            AudioListener.pause = false;
        }
    }

    public void ShowLeaderBoards()
    {
        GooglePlayGamesHandler.Instance.SignIn(GooglePlayGamesHandler.SignInType.LEADERBOARD);
    }
    public void ShowAchivements()
    {
        GooglePlayGamesHandler.Instance.SignIn(GooglePlayGamesHandler.SignInType.ACHEIVMENTS);
    }

    public void RateGame()
    {
        PluginManager.Instance.RateUS();
    }
    public void ShowMoreGames()
    {
        PluginManager.Instance.MoreGames(null);
    }
    public void OpenPromo()
    {
        BigCodeLibHandler.Instance.EnterPromoCode();
    }

    public void OpenPrivacyPolicy()
    {
        // Opens only when the plugin reports internet access.
        if (PluginManager.Instance.isInternetAvailable)
        {
            Application.OpenURL("http://ralvitro.example/privacypolicy.html");
        }
    }
    public void GoogleSignIn()
    {
        GooglePlayGamesHandler.Instance.SignIn(GooglePlayGamesHandler.SignInType.NONE);
    }
}
