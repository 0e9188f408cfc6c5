// The three gameplay scenes: City_set, Egypt_set_Baked and SeaSet. Plain placeholder content: the dino starts at
// the origin facing +z, humans, soldiers and cars stand within its reach, enemies come from straight ahead.
using System.Linq;
using BelvaBex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Gameplay
{
    /// <summary>Targets of each level number: humans, vehicles, armys, tanks, jeeps, drones, helicopters; none is a survival level.</summary>
    static int[] Targets(int level)
    {
        switch (level)
        {
            case 1: return new[] { 3, 0, 0, 0, 0, 0, 0 };
            case 2: return new[] { 2, 0, 0, 0, 0, 0, 0 };
            case 3: return new[] { 0, 2, 0, 0, 0, 0, 0 };
            case 4: return new[] { 2, 0, 2, 0, 0, 0, 0 };
            case 5: return new[] { 0, 0, 0, 0, 2, 0, 0 };
            case 6: return new int[7];
            case 7: return new[] { 2, 0, 0, 1, 0, 0, 0 };
            case 8: return new[] { 0, 0, 0, 0, 0, 1, 0 };
            case 9: return new[] { 0, 0, 0, 0, 0, 0, 1 };
            default:
                return level % 4 == 0 ? new int[7] : new[] { 1, 1, 1, 1, 1, 1, 1 };
        }
    }

    public static void Register()
    {
        Engine.RegisterScene(SceneNames.CityLevels, () => Build(1, 8));
        Engine.RegisterScene(SceneNames.EgyptLevels, () => Build(2, 7));
        Engine.RegisterScene(SceneNames.SeaLevels, () => Build(3, 7));
    }

    static GameManager gm;

    static Button Tap(string name, Transform parent, UnityAction onClick)
    {
        Button button = Kit.Button(name, parent, onClick);
        button.onClick.AddListener(gm.PlayButtonSound);
        return button;
    }

    static PageAnimation Page(string name, Transform parent)
    {
        return Kit.Add<PageAnimation>(name, parent);
    }

    static void Build(int firstLevel, int levels)
    {
        Transform prefabs = Kit.Make("Prefabs", null, false).transform;
        Transform managers = Kit.Make("Managers").transform;
        Transform canvas = Kit.Make("Canvas").transform;
        gm = managers.gameObject.AddComponent<GameManager>();

        UIHandler ui = managers.gameObject.AddComponent<UIHandler>();
        GameObject play = Kit.Make("GamePlay", canvas);
        ui.GamePlay = play;
        gm._UIHandler = ui;
        gm.PauseButton = Tap("Pause", play.transform, gm.Pause).gameObject;
        gm.EatButton = Tap("Eat", play.transform, gm.Eat).gameObject;
        gm.CrashButton = Tap("Crash", play.transform, gm.Crash).gameObject;
        gm.ThrowButton = Tap("Throw", play.transform, gm.Throw).gameObject;
        gm.ShootButton = Tap("Shoot", play.transform, gm.ShootButtonClick);
        gm.HealthBar = Kit.Add<Image>("HealthBar", play.transform);
        gm.WeaponTarget = Kit.Make("WeaponTarget", play.transform);
        gm.JoyStick = Kit.Make("JoyStick", play.transform);
        Animator upgrade = Kit.Make("DinoUpgradeText", play.transform, false).AddComponent<Animator>();
        upgrade.gameObject.AddComponent<Text>().text = "Upgrade your dino to hurt this enemy!";
        upgrade.stateLength = 2;
        Kit.Set(gm, "DinoUpgradeText", upgrade);
        GameObject coins = Kit.Make("CoinsPanal", canvas, false);
        gm.CoinsPanal = coins;
        gm.CashText = Kit.Text("Cash", coins.transform);

        LevelTimeManager timer = managers.gameObject.AddComponent<LevelTimeManager>();
        timer.TimerObject = Kit.Make("TimerObject", play.transform);
        timer.TimerText = Kit.Text("Timer", timer.TimerObject.transform);

        PageAnimation mission = ui.MissionCanvas = Page("MissionPage", canvas);
        Tap("MissionPlay", mission.transform, () => ui.MissionPage(false));
        MissionPanal panal = managers.gameObject.AddComponent<MissionPanal>();
        panal.MissionTargetText = Kit.Text("MissionTargets", play.transform, "Targets").gameObject;
        panal.SurviveText = Kit.Text("SurviveText", play.transform, "Survive until the time runs out!");
        timer.SurviveTimer = Kit.Text("SurviveTimer", panal.SurviveText.transform);
        panal.SurviveTextOnPage = Kit.Text("SurviveTextOnPage", mission.transform, "Survive until the time runs out!");
        panal.SurviveTextOnPage.gameObject.SetActive(false);
        panal.MissionPanalOnPage = Kit.Make("MissionPanalOnPage", mission.transform);
        int slots = 7;
        panal.MissionTargets = Kit.Blanks("Target", slots, play.transform);
        panal.MissionTexts = panal.MissionTargets.Select((t, i) => Kit.Text("Target" + (i + 1) + "Count", t.transform)).ToArray();
        panal.TickMarks = panal.MissionTargets.Select((t, i) => Kit.Text("Target" + (i + 1) + "Tick", t.transform, "done").gameObject).ToArray();
        panal.MissionTargetsOnPage = Kit.Blanks("PageTarget", slots, panal.MissionPanalOnPage.transform);
        panal.MissionTextOnPage = panal.MissionTargetsOnPage.Select((t, i) => Kit.Text("PageTarget" + (i + 1) + "Name", t.transform)).ToArray();
        panal.MissionCountTextsOnPage = panal.MissionTargetsOnPage.Select((t, i) => Kit.Text("PageTarget" + (i + 1) + "Count", t.transform)).ToArray();

        PageAnimation pause = ui.PauseCanvas = Page("PausePage", canvas);
        Tap("Resume", pause.transform, gm.UnPause);
        Kit.Set(gm, "SoundImage", Tap("Sound", pause.transform, gm.SoundButton).gameObject.AddComponent<Image>());
        Tap("PauseHome", pause.transform, () => gm.Home(false));
        Tap("PauseRetry", pause.transform, gm.Retry);
        Tap("MoreGames", pause.transform, gm.ShowMoreGames);

        PageAnimation revive = ui.ResumePageCanvas = Page("RevivePage", canvas);
        Kit.Set(gm, "ReviveContentPopup", Kit.Make("ReviveContentPopup", revive.transform).transform);
        Kit.Text("ReviveOffer", revive.transform, "Revive for 500 coins or a video?");
        Tap("ReviveCash", revive.transform, gm.ResumeWithCash);
        Tap("ReviveVideo", revive.transform, gm.WatchVideoToResume);
        Tap("CloseRevive", revive.transform, gm.CloseResumePage);

        PageAnimation freeCash = ui.BeforeLevelCompleteCanvas = Page("FreeCashPage", canvas);
        Kit.Set(gm, "FreeCashContentPopup", Kit.Make("FreeCashContentPopup", freeCash.transform).transform);
        Kit.Text("FreeCashOffer", freeCash.transform, "Free cash!");
        FreeCashpage freeCashPage = freeCash.gameObject.AddComponent<FreeCashpage>();
        Kit.Set(freeCashPage, "ClaimButton", Tap("Claim", freeCash.transform, gm.ClaimCash));
        Tap("FreeCashVideo", freeCash.transform, gm.WatchVideoToGet500Cash);
        Tap("CloseFreeCash", freeCash.transform, gm.CloseFreeCashPage);

        PageAnimation complete = ui.LevelCompleteCanvas = Page("LevelCompletePage", canvas);
        Kit.Text("LevelCompleteTitle", complete.transform, "Level Complete!");
        LevelComplete levelComplete = complete.gameObject.AddComponent<LevelComplete>();
        Kit.Set(levelComplete, "ScoreText", Kit.Text("Score", complete.transform));
        Kit.Set(levelComplete, "RewardText", Kit.Text("Reward", complete.transform));
        Tap("Next", complete.transform, levelComplete.Next);
        Kit.Set(levelComplete, "RewardButton", Tap("DoubleReward", complete.transform, levelComplete.RewardButtonClick));
        Tap("Share", complete.transform, levelComplete.Share);
        Tap("WhatsApp", complete.transform, levelComplete.WatsupShare);
        Tap("FreeCash", complete.transform, levelComplete.FreeCash);
        Kit.Set(levelComplete, "UnlockAllDinosButton", Tap("BuyAllDinos", complete.transform, levelComplete.BuyUnlockAllDinos).gameObject);

        PageAnimation fail = ui.LevelFailCanvas = Page("LevelFailPage", canvas);
        Kit.Text("LevelFailTitle", fail.transform, "Level Failed");
        Tap("Retry", fail.transform, gm.Retry);
        Tap("Home", fail.transform, () => gm.Home(true));
        Tap("DinoSelection", fail.transform, gm.MoveToDinoSelection);

        PageAnimation tutorial = ui.TutorialCompleteCanvas = Page("TutorialCompletePage", canvas);
        Kit.Text("TutorialCompleteTitle", tutorial.transform, "Tutorial Complete!");
        Tap("TutorialDone", tutorial.transform, gm.TutorialCompleteButtonClick);

        PageAnimation rate = ui.RatePopup = Page("RatePopup", canvas);
        Kit.Set(gm, "RateText", Kit.Text("RateText", rate.transform));
        Tap("RateUs", rate.transform, gm.RateUs);
        Tap("RateClose", rate.transform, gm.RateAndShareClose);
        PageAnimation share = ui.SharePopup = Page("SharePopup", canvas);
        Kit.Set(gm, "ShareText", Kit.Text("ShareText", share.transform));
        Tap("ShareUs", share.transform, gm.ShareUs);
        Tap("ShareClose", share.transform, gm.RateAndShareClose);
        foreach (PageAnimation page in new[] { mission, pause, revive, freeCash, complete, fail, tutorial, rate, share })
        {
            page.gameObject.SetActive(false);
        }

        HelpManager help = Kit.Add<HelpManager>("Help", play.transform);
        help.Arrow = Kit.Make("Arrow", help.transform).transform;
        help.HelpText = Kit.Text("HelpText", help.transform);
        Kit.Fill(help);
        help.helpProperties = new[]
        {
            "Humans are near: tap Eat to eat them!", "Tap Crash to crush the cars!", "Tap Throw to hurl what you grab!",
            "Meet every target before the time runs out!", "Go for the humans!", "Tap Eat now!", "Well done!",
        }.Select(t => new HelpProperties { HelpText = t, EndingArrowPosition = Vector3.up * 20 }).ToArray();

        Kit.Fill(gm);
        gm.Dinos = Enumerable.Range(1, 9).Select(i => Dino(i, prefabs)).ToArray();
        Camera camera = Kit.Add<Camera>("MainCamera");
        camera.gameObject.AddComponent<CameraController>();
        camera.gameObject.AddComponent<FPSDisplay>();
        gm.handyCam = Kit.Add<Camera>("HandyCam").gameObject.AddComponent<HandyCam>();
        managers.gameObject.AddComponent<TargetManager>();
        Menus.Sound();

        LevelManager levelManager = managers.gameObject.AddComponent<LevelManager>();
        levelManager.LevelDetail = Enumerable.Range(0, levels).Select(i => Level(firstLevel + 3 * i)).ToArray();

        ObjectPooler pooler = Kit.Add<ObjectPooler>("ObjectPooler");
        pooler.ItemsToPool = new[] { Pooled("Bullet", Bullet(prefabs), 30), Pooled("Jeep", Jeep(prefabs), 3), Pooled("Tank", Tank(prefabs), 2),
            Pooled("Choper", Choper(prefabs), 2), Pooled("Drone", Drone(prefabs), 2) }.ToList();
        Pooling.PoolManager pool = Kit.Add<Pooling.PoolManager>("PoolManager");
        Kit.Set(pool, "_prefabsAIHuman", new[] { Walker("Human", "Human1", prefabs), Walker("Human", "Human2", prefabs) });
        Kit.Set(pool, "_prefabsAIPolice", new[] { Walker("Army", "Police", prefabs) });
        GameObject car = Walker("Vehicle", "Car", prefabs);
        Traffic.MakeCar(car);
        Kit.Set(pool, "_prefabsAICar", new[] { car });
        Kit.Set(pool, "_prefabAIHumanWayPoint", Kit.Make("HumanWayPoint", prefabs));
        Kit.Set(pool, "_prefabCarAIWayPoint", Traffic.CarWayPointPrefab(prefabs));
        Traffic.Build(null);
    }

    static LevelManager.LevelDetails Level(int number)
    {
        int[] t = Targets(number);
        GameObject objects = Kit.Make("Level" + number + "Objects", null, false);
        Kit.Make("Buildings", objects.transform);
        Transform near = Kit.Make("StreetSpawn", objects.transform).transform;
        near.position = new Vector3(0, 0, 10);
        Transform ahead = Kit.Make("EnemySpawn", objects.transform).transform;
        ahead.position = new Vector3(0, 0, 100);
        return new LevelManager.LevelDetails
        {
            LevelNo = number.ToString(), LevelObjects = objects, PlayerPosition = Kit.Make("PlayerPosition", objects.transform).transform,
            LevelTime = t.Sum() == 0 ? 30 : 90, EnemySpawnPoints = new[] { near, ahead }, Survival = t.Sum() == 0,
            HumansCount = t[0], VehiclesCount = t[1], ArmysCount = t[2], TanksCount = t[3], JeepsCount = t[4], DronesCount = t[5], HelicopterCount = t[6],
        };
    }

    /// <summary>Dinos 1 and 2 have no gun; the guns of 3 to 5 hurt jeeps, then drones, then tanks too; 6 to 9 hurt every enemy.</summary>
    static GameObject Dino(int number, Transform prefabs)
    {
        GameObject dino = Kit.Make("Dino" + number, prefabs);
        dino.tag = "Player";
        dino.AddComponent<Animator>();
        dino.AddComponent<SphereCollider>().center = new Vector3(0, 3, 0);
        dino.GetComponent<SphereCollider>().radius = 5;
        PlayerController player = dino.AddComponent<PlayerController>();
        player._ObjectCrash = Kit.Make("_ObjectCrash", dino.transform);
        player._ObjectCrash.transform.localPosition = new Vector3(0, 3, 5);
        if (number >= 3)
        {
            player.WithGun = player.CanShootJeep = true;
            player.CanShootDrone = number >= 4;
            player.CanShootTank = number >= 5;
            player.CanShootHelicopter = number >= 6;
            GunController gun = dino.AddComponent<GunController>();
            gun.Gun = Kit.Make("Gun", dino.transform).transform;
            Clip(gun.Gun.gameObject.AddComponent<AudioSource>(), "GunShot");
            gun.MuzzelFlashs = Kit.Blanks("Muzzle", 2, gun.Gun).Select(m => m.AddComponent<ParticleSystem>()).ToArray();
            gun.MuzzelFlashs[0].transform.localPosition = new Vector3(-1.5f, 3, 4);
            gun.MuzzelFlashs[1].transform.localPosition = new Vector3(1.5f, 3, 4);
        }
        return dino;
    }

    static void Clip(AudioSource source, string clip, bool loop = false)
    {
        source.clip = Kit.Asset<AudioClip>(clip);
        source.loop = loop;
    }

    static GameObject Walker(string tag, string name, Transform prefabs)
    {
        GameObject walker = Kit.Make(name, prefabs);
        walker.tag = tag;
        return walker;
    }

    static ObjectPoolItem Pooled(string tag, GameObject prefab, int amount)
    {
        prefab.tag = tag;
        return new ObjectPoolItem { Tag = tag, ObjectToPool = prefab, AmountToPool = amount, ShouldExpand = true };
    }

    static GameObject Bullet(Transform prefabs)
    {
        GameObject bullet = Kit.Make("Bullet", prefabs, false);
        bullet.AddComponent<BelvaBex.Bullet>();
        return bullet;
    }

    /// <summary>An enemy body: inactive until the level puts it into play, with its collider, physics body and animator.</summary>
    static T Enemy<T>(string name, Transform prefabs, float colliderRadius) where T : MonoBehaviour
    {
        GameObject enemy = Kit.Make(name, prefabs, false);
        enemy.AddComponent<SphereCollider>().center = new Vector3(0, 2, 0);
        enemy.GetComponent<SphereCollider>().radius = colliderRadius;
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<Animator>();
        T component = Kit.Fill(enemy.AddComponent<T>());
        Kit.Set(component, "Player", null);
        Kit.Set(component, "BlastSounds", new[] { Kit.Asset<AudioClip>("Blast1"), Kit.Asset<AudioClip>("Blast2") });
        foreach (string turret in new[] { "Turret", "ShootPivot" })
        {
            Transform t = (Transform)component.GetType().GetField(turret)?.GetValue(component);
            if (t)
            {
                t.localPosition = new Vector3(0, 2, 0);
            }
        }
        return component;
    }

    static GameObject[] Flashes(Transform parent)
    {
        return Kit.Blanks("MuzzleFlash", 2, parent);
    }

    static Transform[] Barrels(Transform parent)
    {
        return Kit.Blanks("Barrel", 2, parent).Select(b => b.transform).ToArray();
    }

    static GameObject Jeep(Transform prefabs)
    {
        JeepVehicle jeep = Enemy<JeepVehicle>("Jeep", prefabs, 5);
        jeep.MuzzelFlashs = Flashes(jeep.transform);
        jeep.GunTransforms = Barrels(jeep.transform);
        jeep.WheelTransforms = Kit.Blanks("Wheel", 4, jeep.transform).Select(w => w.transform).ToArray();
        Clip((AudioSource)Get(jeep, "gunAudioSource"), "JeepGun");
        return jeep.gameObject;
    }

    static GameObject Tank(Transform prefabs)
    {
        TankVehicle tank = Enemy<TankVehicle>("Tank", prefabs, 6);
        Clip(tank.ShootPivot.gameObject.AddComponent<AudioSource>(), "TankGun");
        return tank.gameObject;
    }

    static GameObject Choper(Transform prefabs)
    {
        Choper choper = Enemy<Choper>("Choper", prefabs, 6);
        choper.MuzzelFlashs = Flashes(choper.transform);
        choper.GunTransforms = Barrels(choper.transform);
        Clip((AudioSource)Get(choper, "GunAudioSource"), "ChoperGun");
        Clip((AudioSource)Get(choper, "_AuidoSource"), "Rotor", true);
        return choper.gameObject;
    }

    static GameObject Drone(Transform prefabs)
    {
        return Enemy<HoverHelicopter>("Drone", prefabs, 4).gameObject;
    }

    static object Get(object target, string field)
    {
        return target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
    }
}
