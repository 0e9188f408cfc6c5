/*
 * Runs the dinosaur selection screen, where the player steps through nine dinosaurs numbered 1 to
 * 9; every per-dino array is read at the number minus one. Each change of selection goes through
 * CheckDinosAvailability, which shows one action button and fills the stat board, and the board
 * also sets the camera target that Update eases toward. Unlocking by purchase or by share marks
 * the dino in the saved unlock list and refreshes the board. A discount popup may be scheduled two
 * seconds after Start when the internet, a server discount and a still-locked dino are all
 * present.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DinoSelectionHandler : MonoBehaviour
{

    public static DinoSelectionHandler Instance;
    int SelectedDinoNumber = 1;
    public PageAnimation ShopPage;
    public Transform CameraTransform;
    public Transform[] DinoCamPositions;
    private Transform CurrentDino;
    [Header("Dino Selection Propeties")]
    public GameObject SelectButton;
    public GameObject BuyButton, ShareButton, WatchVideoButton;
    public Text WatchVedioText, DinoCostText, DinoNameText, AttackText, LifeText, SpeedText, DinoDetails, CashText;

    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private DinosaurDetailsObject dinosaurDetailsHolder;

    [Header("Dinosaur Discount Popup")]
    [SerializeField]
    Text OldPrice;
    [SerializeField]
    Text NewPrice;
    [SerializeField]
    PageAnimation DiscountPage;
    [SerializeField]
    Text DiscountDescription;

    private void Awake()
    {
        Instance = this;
    }
    private void OnDestroy()
    {
        Instance = null;
    }

    void Start()
    {
        // Resumes on the last chosen dino; its number must lie in 1..9.
        SelectedDinoNumber = StaticVariables.Instance.LastSelectedDino;
        CheckDinosAvailability();
        StaticVariables.UpdateCash();
        if (PluginManager.Instance.isInternetAvailable
            && ServerDataHandler.Instance.CommonData.Discount.isAvailable
            && !GameDataHandler.Instance.CheckAllDinosUnlocked)
        {
            Invoke("CheckAndOpenDiscountPopup", 2);
        }
    }
    void OnEnable()
    {
        // Subscribes while enabled and unsubscribes in OnDisable, so the cash text follows every
        // cash change and a disabled screen gets no calls.
        StaticVariables.cashUpdate += CoinsTextUpdate;
    }
    void OnDisable()
    {
        StaticVariables.cashUpdate -= CoinsTextUpdate;
    }
    void CoinsTextUpdate()
    {
        if (CashText)
        {
            CashText.text = StaticVariables.Instance.GetCoins.ToString();
        }
    }
    void DisableAllButtons()
    {
        SelectButton.SetActive(false);
        BuyButton.SetActive(false);
        ShareButton.SetActive(false);
        WatchVideoButton.SetActive(false);
    }
    public void CheckDinosAvailability()
    {
        DisableAllButtons();
        // An unlocked dino shows only Select; a locked one shows Share when it is dino 2 and Buy
        // for all others.
        if (GameDataHandler.Instance.GameData.DinoUnlockSystem[SelectedDinoNumber - 1] == 1)
        {
            SelectButton.SetActive(true);
        }
        else
        {
            switch (SelectedDinoNumber)
            {
                case 1: BuyButton.SetActive(true); break;
                case 2: ShareButton.SetActive(true); break;
                default: BuyButton.SetActive(true); break;

            }
        }
        SetDetailsOnBoard();

    }

    void SetDetailsOnBoard()
    {
        DinoCostText.text = StaticVariables.Instance.DinoPrices[SelectedDinoNumber - 1].ToString();
        DinoNameText.text = dinosaurDetailsHolder.dinosaurDetails[SelectedDinoNumber - 1].DinoName;
        AttackText.text = dinosaurDetailsHolder.dinosaurDetails[SelectedDinoNumber - 1].AttackValue.ToString();
        LifeText.text = dinosaurDetailsHolder.dinosaurDetails[SelectedDinoNumber - 1].LifeSpanValue.ToString();
        SpeedText.text = dinosaurDetailsHolder.dinosaurDetails[SelectedDinoNumber - 1].SpeedValue.ToString();
        DinoDetails.text = dinosaurDetailsHolder.dinosaurDetails[SelectedDinoNumber - 1].DinoDetails.ToString();
        CurrentDino = DinoCamPositions[SelectedDinoNumber - 1];
        // Entries 4 and 6 of the unlock list are dinos 5 and 7; each reports a collector
        // achievement once it is unlocked.
        if (GameDataHandler.Instance.GameData.DinoUnlockSystem[4] == 1)
        {
            GooglePlayGamesHandler.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_COLLECTOR_I", 100d);
        }
        if (GameDataHandler.Instance.GameData.DinoUnlockSystem[6] == 1)
        {
            GooglePlayGamesHandler.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_COLLECTOR_II", 100d);
        }
        if (GameDataHandler.Instance.CheckAllDinosUnlocked)
        {
            GooglePlayGamesHandler.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_NEVER_STOP_COLLECTING", 100d);
        }
    }

    public void SelectDino()
    {
        StaticVariables.Instance.SelectedDino = SelectedDinoNumber;
        StaticVariables.Instance.LastSelectedDino = SelectedDinoNumber;
        // The next scene has to be set before the Loading scene is loaded.
        StaticVariables.NextSceneToLoad = StaticVariables.Instance.ReturnGamePlayScene;
        SceneManager.LoadScene(SceneNames.Loading);

    }

    public void Buy()
    {
        // When the player cannot afford it, the shop opens and nothing is deducted.
        if (StaticVariables.Instance.GetCoins >= StaticVariables.Instance.DinoPrices[SelectedDinoNumber - 1])
        {
            StaticVariables.Instance.DeductCash(StaticVariables.Instance.DinoPrices[SelectedDinoNumber - 1]);
            GameDataHandler.Instance.GameData.DinoUnlockSystem[SelectedDinoNumber - 1] = 1;
            CheckDinosAvailability();
        }
        else
        {
            ShopPage.Open(false);
        }
    }
    public void FShareClick()
    {
        FacebookHandler.Instance.Login(FacebookHandler.SignIn.SHARETOUNLOCK);

    }
    public void ShareSuccess()
    {
        GooglePlayGamesHandler.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_GOOD_SPORT", 100d);
        // Unlocks whichever dino is selected when this is called.
        GameDataHandler.Instance.GameData.DinoUnlockSystem[SelectedDinoNumber - 1] = 1;
        CheckDinosAvailability();
    }
    public void NextDino()
    {
        // Selection stops at 9 here and at 1 in PrevDino, so the arrays are never read out of
        // range.
        if (SelectedDinoNumber >= 9)
        {
            return;
        }
        SelectedDinoNumber++;
        CheckDinosAvailability();
        PlaySwooshSound();

    }
    public void PrevDino()
    {
        if (SelectedDinoNumber <= 1)
        {
            return;
        }
        SelectedDinoNumber--;
        CheckDinosAvailability();
        PlaySwooshSound();

    }
    public void FreeCash()
    {
        PluginManager.Instance.ShowRewardedVideoAd(0, "FreeCash");
    }
    public void GoToHome()
    {
        StaticVariables.NextSceneToLoad = SceneNames.Menu;
        SceneManager.LoadScene(SceneNames.Loading);
    }
    void PlaySwooshSound()
    {
        // A random pitch between 0.75 and 1.25 keeps the repeated swoosh from sounding the same.
        audioSource.pitch = Random.Range(0.75f, 1.25f);
        audioSource.Play();
    }
    // Update is called once per frame
    void Update()
    {
        // Moves a fraction deltaTime times 2 of the remaining gap each frame, so the camera slows
        // as it nears the target; at 60 fps that is about 3.3 percent per frame.
        CameraTransform.position = Vector3.Lerp(CameraTransform.position, CurrentDino.position, Time.deltaTime * 2);
        CameraTransform.rotation = Quaternion.Slerp(CameraTransform.rotation, CurrentDino.rotation, Time.deltaTime * 2);
    }

    void CheckAndOpenDiscountPopup()
    {
        // Opens the popup on one check out of three: a count of 0 opens it and resets to 2, then
        // the next two checks count down to 0 again.
        if (StaticVariables.Instance.DiscountCount == 0)
        {
            DiscountPage.Open(false);
            StaticVariables.Instance.DiscountCount = 2;
        }
        else
        {
            StaticVariables.Instance.DiscountCount--;
        }
        if (PluginManager.Instance.isInternetAvailable)
        {
            DiscountDescription.text = ServerDataHandler.Instance.CommonData.Discount.DisCountText;
            // In-app product 9 shows the old price and product 10 the discounted price, and
            // BuyDiscount purchases product 10.
            OldPrice.text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[9].ProductID].price;
            NewPrice.text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[10].ProductID].price;
        }
    }
    public void BuyDiscount()
    {
        InappPurchaseHandler.Instance.PurchaseProduct(InappPurchaseHandler.Instance.InAppProducts[10].ProductID);
    }
}
