/*
 * Runs the daily login bonus popup, where day k of the streak pays the k-th entry of a seven-step
 * cash table. On Start, CheckDailyBonus compares the saved claim time with the current time, picks
 * which claim button to enable, and either marks the page to open or closes it. Five seconds later
 * Open shows the welcome bonus until it has been claimed, and otherwise shows the daily page only
 * when CheckDailyBonus marked it. A claim restarts the timer, pays the cash and closes the page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusPage : MonoBehaviour
{
    static DailyBonusPage _instance;
    /// <summary>
    /// Found through a scene search the first time it is read; Start also sets it directly.
    /// </summary>
    public static DailyBonusPage Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DailyBonusPage>();
            }
            return _instance;
        }
    }
    public Text[] DailyBonusPriceText;
    public Button[] ClaimButtons;
    public Text[] DayText;
    /// <summary>
    /// Cash paid for days 1 to 7 and beyond, indexed by claim button.
    /// </summary>
    private int[] DailyCashAmount = new int[7] { 500, 1000, 1500, 2000, 2500, 3000, 3500 };
    DateTime lasttime;

    public ScrollRect ContentRect;
    public PageAnimation WelcomeBonusPage;
    void Start()
    {
        _instance = this;
        CheckDailyBonus();
        // Waits five seconds before showing any popup.
        Invoke("Open", 5);

    }

    /// <summary>
    /// Set by CheckDailyBonus; true when a bonus is ready to claim.
    /// </summary>
    bool openThis;
    public void Open()
    {
        // The welcome bonus takes priority: while WelcomeBonusPopup is 0 the daily page is not
        // shown.
        if (GameDataHandler.Instance.GameData.WelcomeBonusPopup == 0)
        {
            WelcomeBonusPage.Open(false);
        }
        else
        {
            if (openThis)
            {
                GetComponent<PageAnimation>().Open(false);
            }
        }
    }
    public void WelcomeBonusClick()
    {
        GameDataHandler.Instance.GameData.WelcomeBonusPopup = 1;
        StaticVariables.Instance.AddCash(1000, false);
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        AnimateButtons();
    }

    void AnimateButtons()
    {
        for (int i = 0; i < ClaimButtons.Length; i++)
        {
            // Each time the page is enabled, the buttons grow from zero scale over half a second
            // with a spring ease.
            iTween.ScaleFrom(ClaimButtons[i].gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "easeType", iTween.EaseType.spring));
        }
    }
    void SetDetails()
    {
        for (int i = 0; i < DailyBonusPriceText.Length; i++)
            DailyBonusPriceText[i].text = DailyCashAmount[i].ToString();
        for (int i = 0; i < DayText.Length; i++)
        {
            // Only the last label gets a plus sign; with seven labels the last reads "DAY 7+".
            if (i >= DayText.Length - 1)
            {
                DayText[i].text = "DAY " + (i + 1) + "+";
            }
            else
            {
                DayText[i].text = "DAY " + (i + 1);
            }
        }
      
    
    }

    void SetCliamButton(int index)
    {
        for (int i = 0; i < ClaimButtons.Length; i++)
        {
            ClaimButtons[i].interactable = false;
        }
        ClaimButtons[index].interactable = true;
        SetDetails();
        // Enabling the second button or later reports one achievement, and the fifth button or
        // later reports another.
        if (index >= 1)
        {
            GooglePlayGamesHandler.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_DEDICATED_USER", 100d);
        }
        if (index >= 4) {
            GooglePlayGamesHandler.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_DINO_HUNTER", 100d);
        }
    }
    public void StartTimer()
    {
        lasttime = DateTime.Now;
        // Stored as text and read back by GetFromLastTimer with DateTime.Parse.
        GameDataHandler.Instance.GameData.DailyBonusTime = lasttime.ToString();
    }
    public TimeSpan GetFromLastTimer()
    {
        // With no saved time, a zero span comes back, which CheckDailyBonus treats as a first run.
        TimeSpan t = new TimeSpan();
        if (GameDataHandler.Instance.GameData.DailyBonusTime != string.Empty)
        {
            Debug.Log(GameDataHandler.Instance.GameData.DailyBonusTime + " :: Time");
            DateTime oldDate = DateTime.Parse(GameDataHandler.Instance.GameData.DailyBonusTime);
            t = DateTime.Now - oldDate;
        }
        else
        {
            print("Not saved time..");
        }
        return t;
    }
    public void CheckDailyBonus()
    {
        TimeSpan t = GetFromLastTimer();
        // The count caps at 6; from then on each new day offers button index 6, DAY 7+.
        if ((GameDataHandler.Instance.GameData.DailyBonusDayCount >= 6) && (t.Days >= 1))
        {
            GameDataHandler.Instance.GameData.DailyBonusDayCount = 6;
            SetCliamButton(6);
            openThis = true;
        }
        else if (t.Minutes == 0 && t.Seconds == 0 && t.Hours == 0 && t.Days == 0)
        {
            GameDataHandler.Instance.GameData.DailyBonusDayCount = 1;
            SetCliamButton(0);
            openThis = true;
        }
        else if (t.Days >= 1)
        {
            // The stored count gives the button index, and the count then goes up by one. After a
            // claim the count is 1, so a day later button 1 (DAY 2) is enabled and the count
            // becomes 2.
            int temp = GameDataHandler.Instance.GameData.DailyBonusDayCount;
            Debug.Log("Day Index" + temp);
            GameDataHandler.Instance.GameData.DailyBonusDayCount = temp + 1;
            SetCliamButton(temp);
            openThis = true;
        }
        else
        {
            // Less than a full day since the last claim: no bonus and the page is hidden.
            Close();
            openThis = false;

        }
    }

    public void ClaimButtonClick(int index)
    {
        // The next bonus opens 24 hours after this claim, because t.Days counts whole days from
        // the saved time.
        StartTimer();
        StaticVariables.Instance.AddCash(DailyCashAmount[index], false);
        ClaimButtons[index].interactable = false;
        Close();

    }
}
