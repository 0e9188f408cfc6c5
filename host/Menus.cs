// The Loading, Menu and DinoSelection scenes.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Menus
{
    public static void Register()
    {
        Engine.RegisterScene(SceneNames.Loading, BuildLoading);
        Engine.RegisterScene(SceneNames.Menu, BuildMenu);
        Engine.RegisterScene(SceneNames.DinoSelection, BuildDinoSelection);
    }

    /// <summary>The scene's camera, with the FPS and FPSDisplay overlays.</summary>
    public static Transform FpsCamera()
    {
        GameObject camera = Kit.Make("Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<FPS>();
        camera.AddComponent<FPSDisplay>();
        return camera.transform;
    }

    /// <summary>SoundManager with a source for each field; music and ambience loop, each source has its clip.</summary>
    public static SoundManager Sound()
    {
        SoundManager sound = Kit.Fill(Kit.Add<SoundManager>("SoundManager"));
        sound.GamePlayBG = new[] { Kit.Asset<AudioClip>("CityBG"), Kit.Asset<AudioClip>("EgyptBG"), Kit.Asset<AudioClip>("SeaBG") };
        foreach (Transform t in sound.transform)
        {
            AudioSource source = t.GetComponent<AudioSource>();
            source.loop = t.name == "BGSource" || t.name.EndsWith("Ambience");
            source.clip = Kit.Asset<AudioClip>(t.name.Replace("Source", "") + "Sound");
        }
        return sound;
    }

    /// <summary>A button that plays the button sound, then runs its handler.</summary>
    static Button Tap(string name, Transform parent, UnityAction onClick)
    {
        return Kit.Button(name, parent, () =>
        {
            SoundManager.Instance.PlayButtonSound();
            onClick();
        });
    }

    /// <summary>A closed popup page.</summary>
    static PageAnimation Page(string name, Transform parent)
    {
        return Kit.Make(name, parent, false).AddComponent<PageAnimation>();
    }

    static void BuildLoading()
    {
        FpsCamera();
        Loading loading = Kit.Add<Loading>("Loading");
        loading.LoadingText = Kit.Text("LoadingText", loading.transform, "Loading");
        Kit.Fill(loading);
    }

    static void BuildMenu()
    {
        FpsCamera();
        Sound();
        Transform ui = Kit.Make("Canvas").transform;
        MenuPageHandler menu = ui.gameObject.AddComponent<MenuPageHandler>();
        menu.CoinsText = Kit.Text("CoinsText", ui);
        menu.SettingsPage = Page("Settings", ui);
        menu.LevelSelection = Page("LevelSelection", ui);
        menu.StorePage = Page("Store", ui);
        menu.ShopPage = Shop(ui, menu.CloseShopPage);
        StorePage store = menu.StorePage.gameObject.AddComponent<StorePage>();

        MenuPage page = Kit.Add<MenuPage>("MenuButtons", ui);
        menu.MenuPage = page;
        Transform bar = page.transform;
        page.Buttons = new[]
        {
            Tap("Play", bar, menu.OpenLevelSelection), Tap("Settings", bar, menu.OpenSettingsPage), Tap("Store", bar, menu.OpenStorePage),
            Tap("Shop", bar, menu.OpenShopPage), Tap("Rate", bar, menu.RateGame), Tap("MoreGames", bar, menu.ShowMoreGames),
            Tap("SignIn", bar, menu.GoogleSignIn), Tap("Leaderboards", bar, menu.ShowLeaderBoards), Tap("Achievements", bar, menu.ShowAchivements),
            Tap("UnlockDinos", bar, () => store.BuyProduct(8)),
        }.Select(b => b.gameObject).ToArray();
        store.UnlockAllDinosButtonInMenu = page.Buttons[9];

        Transform settings = menu.SettingsPage.transform;
        Button soundButton = Tap("Sound", settings, menu.SoundButton);
        menu.SoundButtonImage = soundButton.gameObject.AddComponent<Image>();
        menu.SoundButtonImages = new[] { Kit.Asset<Sprite>("SoundOff"), Kit.Asset<Sprite>("SoundOn") };
        Tap("Promo", settings, menu.OpenPromo);
        Tap("PrivacyPolicy", settings, menu.OpenPrivacyPolicy);
        Tap("CloseSettings", settings, menu.CloseSettingsPage);

        // Button i (SelectLevel i + 1) opens level i + 3: levels 1 and 2 are the tutorial, played from Play.
        Transform levels = menu.LevelSelection.transform;
        RectTransform panel = (RectTransform)new GameObject("LevelPanel", typeof(RectTransform)).transform;
        panel.SetParent(levels, false);
        panel.sizeDelta = new Vector2(20 * 320, 300);
        menu.LevelSelectionPanal = panel;
        menu.Levels = new Image[20];
        for (int i = 0; i < 20; i++)
        {
            int button = i + 1;
            Button level = Tap("Level" + (i + 3), panel, () => menu.SelectLevel(button));
            level.transform.localPosition = new Vector3(320 * i, 0, 0);
            menu.Levels[i] = level.gameObject.AddComponent<Image>();
        }
        menu.Locked = Kit.Asset<Sprite>("Locked");
        menu.Unlocked = Kit.Asset<Sprite>("Unlocked");
        Tap("Next", levels, menu.NextButton);
        Tap("Prev", levels, menu.PrevButton);
        store.UnlockAllLevelsButtonInLevelSelection = Tap("UnlockLevels", levels, () => store.BuyProduct(7));
        Tap("CloseLevels", levels, menu.CloseLevelSelection);

        Transform storeUi = store.transform;
        store.NoAdsButtom = Tap("BuyNoAds", storeUi, () => store.BuyProduct(6));
        store.UnlockAllLevelsButton = Tap("BuyAllLevels", storeUi, () => store.BuyProduct(7));
        store.UnlockAllDinosButton = Tap("BuyAllDinos", storeUi, () => store.BuyProduct(8));
        store.UnllockAllLevelsAndDinosButton = Tap("BuyAll", storeUi, () => store.BuyProduct(9));
        Tap("CloseStore", storeUi, menu.CloseStorePage);
        Kit.Fill(store);
        foreach (Text price in new[] { store.NoAdsText, store.UnlockAllLevels, store.UnlockAllDinos, store.UnlockAllDinosAndLevels })
        {
            price.text = "BUY";
        }

        // Active from the start, so its Start checks the day; Open shows it (or the welcome page first) after 5 s.
        GameObject dailyObject = Kit.Make("DailyBonus", ui);
        menu.DailyBonus = dailyObject.AddComponent<PageAnimation>();
        DailyBonusPage daily = dailyObject.AddComponent<DailyBonusPage>();
        daily.ClaimButtons = new Button[7];
        daily.DayText = new Text[7];
        daily.DailyBonusPriceText = new Text[7];
        for (int i = 0; i < 7; i++)
        {
            int index = i;
            daily.ClaimButtons[i] = Tap("DailyClaim" + (i + 1), dailyObject.transform, () => daily.ClaimButtonClick(index));
            daily.DayText[i] = Kit.Text("Day" + (i + 1), daily.ClaimButtons[i].transform);
            daily.DailyBonusPriceText[i] = Kit.Text("DayCash" + (i + 1), daily.ClaimButtons[i].transform);
        }
        Tap("CloseDailyBonus", dailyObject.transform, daily.Close);
        PageAnimation welcome = daily.WelcomeBonusPage = Page("WelcomeBonus", ui);
        Kit.Text("WelcomeText", welcome.transform, "WELCOME BONUS 1000");
        Tap("WelcomeClaim", welcome.transform, () =>
        {
            daily.WelcomeBonusClick();
            welcome.Close();
        });

        MenuDinoIntro intro = Kit.Fill(Kit.Add<MenuDinoIntro>("MenuIntro"));
        intro.gameObject.AddComponent<Animator>();
        intro.transform.Find("DoorSource").GetComponent<AudioSource>().clip = Kit.Asset<AudioClip>("Door");
        GameObject dino = Kit.Make("MenuDino", intro.transform);
        dino.AddComponent<Animator>();
        dino.AddComponent<AudioSource>();
        intro.Dinosuar = dino.transform;
        Kit.Set(Kit.Fill(dino.AddComponent<MenuDino>()), "stepSounds", new[] { Kit.Asset<AudioClip>("Step1"), Kit.Asset<AudioClip>("Step2") });
    }

    /// <summary>The shop page with its ShopPage: six cash packs, a video for 1000, and close.</summary>
    static PageAnimation Shop(Transform parent, UnityAction close)
    {
        PageAnimation page = Page("ShopPage", parent);
        ShopPage shop = page.gameObject.AddComponent<ShopPage>();
        string[] packs = { "10000", "25000", "50000", "75000", "100000", "250000" };
        shop.PriceTexts = new Text[packs.Length];
        for (int i = 0; i < packs.Length; i++)
        {
            int index = i;
            shop.PriceTexts[i] = Kit.Text("Price" + packs[i], Tap("Buy" + packs[i], page.transform, () => shop.BuyProduct(index)).transform, "BUY");
        }
        Tap("WatchVideo", page.transform, shop.WatchVideofor1000);
        Tap("CloseShop", page.transform, close);
        return page;
    }

    static void BuildDinoSelection()
    {
        Transform camera = FpsCamera();
        Sound();
        Transform ui = Kit.Make("Canvas").transform;
        DinoSelectionHandler dinos = ui.gameObject.AddComponent<DinoSelectionHandler>();
        dinos.CameraTransform = camera;
        dinos.DinoCamPositions = Enumerable.Range(0, 9).Select(i => Kit.Make("DinoCamPosition" + (i + 1)).transform).ToArray();
        for (int i = 0; i < 9; i++)
        {
            dinos.DinoCamPositions[i].position = new Vector3(10 * i, 2, -6);
        }
        DinosaurDetailsObject details = ScriptableObject.CreateInstance<DinosaurDetailsObject>();
        for (int i = 1; i <= 9; i++)
        {
            details.dinosaurDetails.Add(new DinosuarDetails { DinoName = "Dino " + i, AttackValue = 10 * i, LifeSpanValue = 100 + 20 * i, SpeedValue = 4 + i, DinoDetails = "Placeholder dino " + i + "." });
        }
        Kit.Set(dinos, "dinosaurDetailsHolder", details);
        dinos.SelectButton = Tap("Select", ui, dinos.SelectDino).gameObject;
        dinos.BuyButton = Tap("Buy", ui, dinos.Buy).gameObject;
        dinos.ShareButton = Tap("Share", ui, dinos.FShareClick).gameObject;
        Tap("NextDino", ui, dinos.NextDino);
        Tap("PrevDino", ui, dinos.PrevDino);
        Tap("FreeCash", ui, dinos.FreeCash);
        Tap("Home", ui, dinos.GoToHome);
        dinos.ShopPage = Shop(ui, () => dinos.ShopPage.Close());

        PageAnimation discount = Page("DiscountPage", ui);
        Kit.Set(dinos, "DiscountPage", discount);
        foreach (string field in new[] { "OldPrice", "NewPrice", "DiscountDescription" })
        {
            Kit.Set(dinos, field, Kit.Text(field, discount.transform));
        }
        Tap("BuyDiscount", discount.transform, dinos.BuyDiscount);
        Tap("CloseDiscount", discount.transform, discount.Close);
        Kit.Fill(dinos);
        ui.Find("audioSource").GetComponent<AudioSource>().clip = Kit.Asset<AudioClip>("Swoosh");
    }
}
