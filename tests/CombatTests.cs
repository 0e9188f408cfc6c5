/*
 * Each test starts a level through GameplayTests.Play, drives it with tap, wait and show commands,
 * and checks the printed screen lines and the live singletons.
 */
using System.Collections.Generic;
using System.Linq;
using BelvaBex;
using UnityEngine;
using Xunit;

/// <summary>The dino's actions, shooting, the enemies and the cameras.</summary>
public class CombatTests
{
    static T Enemy<T>(string tag) where T : Component
    {
        // Returns the tagged enemy with the lowest z. First throws InvalidOperationException when
        // no object has the tag.
        return GameObject.FindGameObjectsWithTag(tag).Select(o => o.GetComponent<T>()).OrderBy(e => e.transform.position.z).First();
    }

    [Fact]
    public void EatCrashAndThrowShowWhileSomethingIsInReachAndCountTowardTheTargets()
    {
        using (GameRun game = GameplayTests.Play(10))
        {
            List<string> screen = game.Do("tap MissionPlay\nwait 0.1\nshow");
            Assert.True(GameplayTests.Has(screen, "button Eat") && GameplayTests.Has(screen, "button Crash") && GameplayTests.Has(screen, "button Throw"));
            Assert.False(GameplayTests.Has(screen, "button Shoot"));
            screen = game.Do("tap Eat\ntap Eat\nshow");
            // Two Eat taps complete target 1 while the dino is still eating, and target 3 waits
            // for the Throw.
            Assert.True(GameplayTests.Has(screen, "text Target1Count: 1/1") && GameplayTests.Has(screen, "text Target1Tick: done"));
            Assert.True(GameplayTests.Has(screen, "text Target3Count: 0/1") && PlayerController.Instance.DinoEating);
            Assert.Equal("Eat", PlayerController.Instance.GetComponent<Animator>().lastTrigger);
            screen = game.Do("wait 1\ntap Throw\nwait 1.1\nshow");
            // Finishing an action's target also removes a button: Throw removes Eat, and Crash
            // removes Throw.
            Assert.True(GameplayTests.Has(screen, "text Target3Count: 1/1") && !GameplayTests.Has(screen, "button Eat"));
            screen = game.Do("tap Crash\nwait 1.1\nshow");
            Assert.True(GameplayTests.Has(screen, "text Target2Count: 1/1") && !GameplayTests.Has(screen, "button Throw"));
            Assert.Equal(4, StaticVariables.Instance.Score);
        }
    }

    [Fact]
    public void AGunDinoWearsAJeepDownToItsBlastAndAGunThatCannotHurtAnEnemyShowsTheUpgradeText()
    {
        using (GameRun game = GameplayTests.Play(5, 3))
        {
            game.Do("tap MissionPlay\nwait 3");
            JeepVehicle jeep = Enemy<JeepVehicle>("Jeep");
            ParticleSystem[] muzzles = GunController.Instance.MuzzelFlashs;
            game.Do("tap Shoot");
            // Shots alternate muzzles, starting with index 1.
            Assert.True(muzzles[1].gameObject.activeSelf && !muzzles[0].gameObject.activeSelf);
            game.Do("tap Shoot\nwait 0.3");
            Assert.True(muzzles[0].gameObject.activeSelf && !muzzles[1].gameObject.activeSelf);
            // Two hits take the jeep from 100 to 90, and 18 more reach 0, so each hit costs 5.
            Assert.Equal(90, jeep.health);
            game.Do("tap Shoot 18\nwait 0.3");
            Assert.Equal(0, jeep.health);
            Assert.Contains("text Target1Count: 0/2", game.Do("show"));
            List<string> screen = game.Do("tap Shoot\nwait 0.3\nshow");
            // At zero health the target still reads 0/2. One more hit counts the jeep and untags
            // it.
            Assert.True(GameplayTests.Has(screen, "text Target1Count: 1/2") && jeep.CompareTag("Untagged"));
            game.Do("wait 3");
            // Three seconds later the jeep is inactive, with its tag and full health back.
            Assert.True(!jeep.gameObject.activeSelf && jeep.CompareTag("Jeep") && jeep.health == 100);
        }
        using (GameRun game = GameplayTests.Play(8, 3))
        {
            game.Do("tap MissionPlay\nwait 0.5");
            // Here the shot leaves the drone at 100 and only shows the upgrade text, which is gone
            // 2 s later.
            Assert.Contains("text DinoUpgradeText: Upgrade your dino to hurt this enemy!", game.Do("tap Shoot\nwait 0.5\nshow"));
            Assert.Equal(100, Enemy<HoverHelicopter>("Drone").health);
            Assert.DoesNotContain(game.Do("wait 2\nshow"), l => l.StartsWith("text DinoUpgradeText"));
        }
    }

    [Fact]
    public void AutoShootFiresByItselfWhileAnEnemyIsAhead()
    {
        using (GameRun game = GameplayTests.Play(9, 9))
        {
            // The shoot type is set before the level starts. One second of auto fire takes the
            // chopper's 100 health to between 70 and 90.
            GameManager.Instance.shootType = GameManager.ShootType.AutoShoot;
            game.Do("wait 0.1");
            Choper choper = Enemy<Choper>("Choper");
            Assert.Equal(100, choper.health);
            game.Do("tap MissionPlay\nwait 1");
            Assert.InRange(choper.health, 70, 90);
        }
    }

    [Fact]
    public void EnemiesCloseInStopAtTheirDistanceAndTheirBulletsLowerTheDinosHealth()
    {
        using (GameRun game = GameplayTests.Play(5))
        {
            game.Do("tap MissionPlay\nwait 6");
            JeepVehicle jeep = Enemy<JeepVehicle>("Jeep");
            // After 6 s the nearest jeep has stopped at z 40, compared to one decimal, and the
            // health bar reads a value starting with 9.
            Assert.Equal(40, jeep.transform.position.z, 1);
            Assert.Contains(game.Do("show"), l => l.StartsWith("bar HealthBar: 9"));
            Assert.Contains("text LevelFailTitle: Level Failed", game.Do("wait 45\nshow"));
        }
    }

    [Fact]
    public void TheCamerasFollowTheDinoAimAheadAndShakeDuringActions()
    {
        using (GameRun game = GameplayTests.Play(10, 9))
        {
            game.Do("tap MissionPlay\nwait 2");
            Transform dino = PlayerController.Instance.transform;
            // The camera keeps an offset of (0, 15, -30) from the dino. Its aim point is at x 0
            // and 5.5 to 6 units short of the nearest chopper.
            Assert.Equal(dino.position + new Vector3(0, 15, -30), CameraController.Instance.transform.position);
            Assert.Equal(0, CameraController.Instance.GunAimPoint.x, 1);
            float nearest = Enemy<Choper>("Choper").transform.position.z;
            Assert.InRange(CameraController.Instance.GunAimPoint.z, nearest - 6, nearest - 5.5f);
            Vector3 front = PlayerController.Instance._ObjectCrash.transform.position + dino.forward * 15;
            // HandyCam stays within 0.1 of the point 15 units ahead of the crash object, along the
            // dino's forward.
            Assert.True(Vector3.Distance(front, HandyCam.Instance.transform.position) < 0.1f);
            game.Do("tap Eat");
            // Eat moves HandyCam off its rest position, and 1.1 s later it is back at zero.
            Assert.NotEqual(Vector3.zero, HandyCam.Instance.CurrentPosition);
            game.Do("wait 1.1");
            Assert.Equal(Vector3.zero, HandyCam.Instance.CurrentPosition);
        }
    }
}
