/*
 * Shows store prices for the no-ads and unlock products and disables the buttons for purchases
 * already owned. Awake fills the price labels when online and then checks ownership. While the
 * page is enabled, it rechecks whenever StaticVariables raises gamePurchaseUpdate, so a successful
 * purchase greys out its button right away.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorePage : MonoBehaviour
{
    public Text NoAdsText;
    public Text UnlockAllLevels;
    public Text UnlockAllDinos;
    public Text UnlockAllDinosAndLevels;

    public Button NoAdsButtom;
    public Button UnlockAllLevelsButton;
    public Button UnlockAllDinosButton;
    public Button UnllockAllLevelsAndDinosButton;

    public Button UnlockAllLevelsButtonInLevelSelection;
    public GameObject UnlockAllDinosButtonInMenu;

    void Awake()
    {
        if (PluginManager.Instance.isInternetAvailable && InappPurchaseHandler.Instance)
        {
            // The labels use fixed product positions 6–9, the same positions InAppSuccessEvent
            // maps to no ads, levels, dinos and both.
            NoAdsText.text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[6].ProductID].price;
            UnlockAllLevels.text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[7].ProductID].price;
            UnlockAllDinos.text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[8].ProductID].price;
            UnlockAllDinosAndLevels.text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[9].ProductID].price;
        }
        CheckButtonVisibility();
    }

    public void BuyProduct(int index)
    {
        // When offline, or when there is no purchase handler, no purchase is attempted and a toast
        // is shown instead.
        if(PluginManager.Instance.isInternetAvailable && InappPurchaseHandler.Instance)
        InappPurchaseHandler.Instance.PurchaseProduct(InappPurchaseHandler.Instance.InAppProducts[index].ProductID);
        else
            CaltaVoLibHandler.Instance.ShowToast("Internet Not Available");
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable means the static event only calls
        // back while the page is enabled; Awake's own call sets the initial state.
        StaticVariables.gamePurchaseUpdate  += CheckButtonVisibility;
    }

    private void OnDisable()
    {
        StaticVariables.gamePurchaseUpdate -= CheckButtonVisibility;
    }

    void CheckButtonVisibility()
    {
        if (GameDataHandler.Instance)
        {
            if (GameDataHandler.Instance.GameData.NoadsPurchased)
                NoAdsButtom.interactable = false;
            // 22 matches the value UnlockAllLevels writes, so that purchase disables both
            // level-unlock buttons and asks the menu page to recheck which levels are locked.
            if (GameDataHandler.Instance.GameData.UnlockedLevel >= 22)
            {
                UnlockAllLevelsButton.interactable = false;
                UnlockAllLevelsButtonInLevelSelection.interactable = false;
                MenuPageHandler.Instance.CheckForLevelUnlock();
            }
            if (GameDataHandler.Instance.CheckAllDinosUnlocked)
            {
                UnlockAllDinosButton.interactable = false;
                UnlockAllDinosButtonInMenu.SetActive(false);
            }
            // The combined-pack button is disabled only when both conditions hold, so it stays
            // available after buying just one of the separate unlocks.
            if (GameDataHandler.Instance.CheckAllDinosUnlocked && GameDataHandler.Instance.GameData.UnlockedLevel >= 22)
            {
                UnllockAllLevelsAndDinosButton.interactable = false;
            }
        }
    }
}
