using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The player's saved game: loaded from a JSON file in the persistent data folder, written when the
/// game pauses or quits.
/// </summary>
public class GameDataHandler : MonoBehaviour
{
    public static GameDataHandler Instance;
    public GameData GameData;

    string SavePath { get { return Path.Combine(Application.persistentDataPath, "GameData.json"); } }

    void Awake()
    {
        Instance = this;
    }

    public void NoInternetLoadGameData()
    {
        GameData = File.Exists(SavePath) ? JsonUtility.FromJson<GameData>(File.ReadAllText(SavePath)) : new GameData();
    }

    public bool CheckAllDinosUnlocked
    {
        get { return !GameData.DinoUnlockSystem.Contains(0); }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SaveGameData();
        }
    }

    void OnApplicationQuit()
    {
        SaveGameData();
    }

    void SaveGameData()
    {
        File.WriteAllText(SavePath, JsonUtility.ToJson(GameData));
    }
}

/// <summary>
/// A new player has sound on, level 1 unlocked, the tutorial pending and dino 1 owned and selected.
/// </summary>
[Serializable]
public class GameData
{
    public int CashPref;
    public int SoundPref = 1;
    public int BestScorePref;
    public int UnlockedLevel = 1;
    public int HelpValue;
    public List<int> DinoUnlockSystem = new List<int> { 1, 0, 0, 0, 0, 0, 0, 0, 0 };
    public int LastSelectedDinosaur = 1;
    public string DailyBonusTime = string.Empty;
    public int DailyBonusDayCount;
    public int WelcomeBonusPopup;
    public bool NoadsPurchased;
    public List<string> PurchasedNonConsumableProducts = new List<string>();
}
