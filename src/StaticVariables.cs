/*
 * Keeps game settings for the whole session and routes the saved values (sound, best score, cash,
 * unlocks) through GameDataHandler's saved data. A singleton set in Awake holds the selected level
 * and dinosaur. ReturnGamePlayScene maps the selected level to one of three environment scenes and
 * to its position in that scene's list. Cash changes and store purchases raise the static events
 * cashUpdate and gamePurchaseUpdate, which UI such as StorePage subscribes to so it can refresh.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticVariables : MonoBehaviour
{
    public static StaticVariables Instance;

    //Loaded Scene Prefab Index
    [HideInInspector]
    public int LevelPrefabIndex = 0;

    [HideInInspector]
    public int SelectedDino = 6;

    [HideInInspector]
    public int SelectedLevel = 3;

    [HideInInspector]
    public bool OpenLevelSelection;

    [HideInInspector]
    public int DiscountCount;
    /// <summary>
    /// Session-only score that is not saved, unlike BestScore, which reads and writes the saved
    /// data.
    /// </summary>
    private int scoreValue;

    [HideInInspector]
    public bool MenuAnimCompleted;

    [HideInInspector]
    public bool ResumeShowdOnce;

    /// <summary>
    /// Levels alternate across the three environments: a level n with n mod 3 equal to 1 is City, 2
    /// is Egypt and 0 is Sea. Each level's position in its list is the prefab index within that
    /// scene. City runs to 22, while the other two stop at 21.
    /// </summary>
    public List<int> CitySceneLevels = new List<int>() { 1,4,7,10,13,16,19,22 };
    public List<int> EgyptSceneLevels = new List<int>() { 2, 5, 8, 11, 14, 17, 20 };
    public List<int> SeaSceneLevels = new List<int>() { 3, 6, 9, 12, 15, 18, 21 };

    public int[] DinoPrices = { 0,0,10000,25000,50000,75000,100000,150000,200000,250000};

    public string[] VideoCount = { "V1","V2","V3","V4","V5","V6","V7","V8","V9","V10" };

    void Awake()
    {
        Instance = this;
    }

    #region ModesSystems (SoundState,Score,BestScore)
    public static bool SoundState
    {
        get
        {
            // Stored as an int: 1 means sound on, and any other value means off.
            return GameDataHandler.Instance.GameData.SoundPref == 1 ? true : false;
        }
        set
        {
            GameDataHandler.Instance.GameData.SoundPref = value ? 1 : 0;
        }
    }

    public int Score
    {
        get { return scoreValue; }
        set { scoreValue = value; }
    }

    public int BestScore
    {
        get { return GameDataHandler.Instance.GameData.BestScorePref; }
        set { GameDataHandler.Instance.GameData.BestScorePref = value; }
    }

    #endregion

    #region Cash Updates Traking

    public delegate void CashUpdate();
    public static event CashUpdate cashUpdate;

    public int GetCoins
    {
        get
        {
            return GameDataHandler.Instance.GameData.CashPref;
        }
    }
    public void AddCash(int cash,bool noNeedOfToast = false)
    {
        GameDataHandler.Instance.GameData.CashPref = GetCoins + cash;
        // A toast is shown unless noNeedOfToast is true; for example, AddCash(10000) shows "10000
        // Cash Added Successfully...!".
        if(!noNeedOfToast)
        CaltaVoLibHandler.Instance.ShowToast(cash + " Cash Added Successfully...!");
        if (cashUpdate != null)
            cashUpdate();
    }

    public void DeductCash(int cash)
    {
        // DeductCash does not check the balance itself, so 500 minus 800 stores −300 before
        // listeners are notified.
        GameDataHandler.Instance.GameData.CashPref = GetCoins - cash;
        if (cashUpdate != null)
            cashUpdate();
    }

    /// <summary>
    /// Raises cashUpdate without changing the cash amount.
    /// </summary>
    public static void UpdateCash()
    {
        if (cashUpdate != null)
            cashUpdate();
    }

    public int LastSelectedDino { get { return GameDataHandler.Instance.GameData.LastSelectedDinosaur; } set { GameDataHandler.Instance.GameData.LastSelectedDinosaur = value; } }

    /// <summary>PC UNLOCK;;   CALL THIS FUNCTION TO UNLOCK ALL THE DINOS</summary>
    public void UnlockAllDinos()
    {
        // Marks every entry in the unlock list as unlocked by setting it to 1.
        for (int i = 0; i < GameDataHandler.Instance.GameData.DinoUnlockSystem.Count; i++)
            GameDataHandler.Instance.GameData.DinoUnlockSystem[i] = 1;
    }

    /// <summary>PC UNLOCK;;   CALL THIS FUNCTION TO UNLOCK ALL THE LEVELS</summary>
    public void UnlockAllLevels()
    {
        // 22 is the highest level number in the scene lists, so this covers all of them; setting
        // HelpValue to 1 also makes IsHelpAvailable false.
        GameDataHandler.Instance.GameData.UnlockedLevel = 22;
        GameDataHandler.Instance.GameData.HelpValue = 1;
    }

    #endregion

    public string ReturnGamePlayScene
    {
        get {
            // Egypt is checked first, then City, then Sea, and the getter writes LevelPrefabIndex
            // as a side effect. For example, SelectedLevel 3 (the default) gives index 0 in the
            // Sea list and returns "SeaSet", and level 8 gives index 2 and "Egypt_set_Baked".
            // Unlisted levels return the menu name and leave LevelPrefabIndex unchanged.
            if(EgyptSceneLevels.Contains(SelectedLevel))
            {
                LevelPrefabIndex = EgyptSceneLevels.IndexOf(SelectedLevel);
                return SceneNames.EgyptLevels;
            }
            else if (CitySceneLevels.Contains(SelectedLevel))
            {
                LevelPrefabIndex = CitySceneLevels.IndexOf(SelectedLevel);
                return SceneNames.CityLevels;
            }
            else if (SeaSceneLevels.Contains(SelectedLevel))
            {
                LevelPrefabIndex = SeaSceneLevels.IndexOf(SelectedLevel);
                return SceneNames.SeaLevels;
            }
            else
                return SceneNames.Menu;
        }
    }

    public bool IsHelpAvailable { get { return GameDataHandler.Instance.GameData.HelpValue == 0; } }

    /// <summary>UNITY IN APP PURCHASE CALL BACK, PLEASE DONT TOUCH</summary>
    public void InAppSuccessEvent(string productId)
    {
        {
            // Product positions map to rewards. Positions 0–5 add cash from 10000 up to 250000, 6
            // removes ads, 7 unlocks levels, 8 unlocks dinos, and 9 and 10 unlock both. Only the
            // first matching position applies.
            if (InappPurchaseHandler.Instance.InAppProducts[0].ProductID == productId)
                AddCash(10000);
            else if (InappPurchaseHandler.Instance.InAppProducts[1].ProductID == productId)
                AddCash(25000);
            else if (InappPurchaseHandler.Instance.InAppProducts[2].ProductID == productId)
                AddCash(50000);
            else if (InappPurchaseHandler.Instance.InAppProducts[3].ProductID == productId)
                AddCash(75000);
            else if (InappPurchaseHandler.Instance.InAppProducts[4].ProductID == productId)
                AddCash(100000);
            else if (InappPurchaseHandler.Instance.InAppProducts[5].ProductID == productId)
                AddCash(250000);
            else if (InappPurchaseHandler.Instance.InAppProducts[6].ProductID == productId)
            {
                if(GameDataHandler.Instance)
                    GameDataHandler.Instance.GameData.NoadsPurchased = true;
            }
            else if (InappPurchaseHandler.Instance.InAppProducts[7].ProductID == productId)
            {
                UnlockAllLevels();
            }
            else if(InappPurchaseHandler.Instance.InAppProducts[8].ProductID == productId)
            {
                UnlockAllDinos();
            }
            else if(InappPurchaseHandler.Instance.InAppProducts[9].ProductID == productId)
            {
                UnlockAllDinos();
                UnlockAllLevels();
            }
            else if (InappPurchaseHandler.Instance.InAppProducts[10].ProductID == productId)
            {
                UnlockAllDinos();
                UnlockAllLevels();
            }
        }

        // Raised even when no product ID matched, so listeners refresh after every purchase
        // callback.
        if (gamePurchaseUpdate != null)
            gamePurchaseUpdate();
    }

    public delegate void GamePurchaseUpdate();
    public static event GamePurchaseUpdate gamePurchaseUpdate;

    public static string NextSceneToLoad = string.Empty;

    public static int HelpCount = 0;
}
