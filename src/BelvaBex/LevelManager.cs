/*
 * Holds the per-level setup edited in the inspector and turns one entry into a running level.
 * ActivateLevel shows that level's objects, places the player, then hands spawn points, the time
 * limit and mission targets to the target and timer managers; for non-survival levels it finishes
 * by opening the mission page.
 */
using System;
using UnityEngine;
namespace BelvaBex
{
    public class LevelManager : MonoBehaviour
    {
        public static LevelManager instance;
        /// <summary>
        /// Categories used both for mission entries here and for kill reports such as the jeep's
        /// blast.
        /// </summary>
        public enum TargetTypes
        {
            Humans,
            Vehicles,
            Armys,
            Tanks,
            Jeeps,
            Drone,
            Helicopter,
            SurvivalTask
        }
        [Serializable]
        public class LevelDetails
        {
            public string LevelNo;
            public GameObject LevelObjects;
            public Transform PlayerPosition;
            /// <summary>
            /// Seconds, counted down by LevelTimeManager.
            /// </summary>
            public int LevelTime;
            public Transform[] EnemySpawnPoints;
            [Space(5)]
            [Header("Level Targets")]
            public int HumansCount;
            public int VehiclesCount;
            public int ArmysCount;
            public int TanksCount;
            public int JeepsCount;
            public int DronesCount;
            public int HelicopterCount;
            public bool Survival;
        }

        [SerializeField]
        public LevelDetails[] LevelDetail;
        MissionPanal missionPanal;
        private void Awake()
        {
            instance = this;
        }
        /// <summary>
        /// levelIndex indexes LevelDetail directly and must be within its bounds.
        /// </summary>
        public void ActivateLevel(int levelIndex)
        {
            LevelDetail[levelIndex].LevelObjects.SetActive(true);
            GameManager.Instance.CurrentPlayer.transform.position = LevelDetail[levelIndex].PlayerPosition.position;
            GetMissions(levelIndex);
        }
        void GetMissions(int levelIndex)
        {
            // Spawn points are set before any target so they are in place for either mission type.
            TargetManager.Instance.SpawnPoints =  LevelDetail[levelIndex].EnemySpawnPoints;
            if (LevelTimeManager.Instance)
            {
                LevelTimeManager.Instance.SetLevelTime(LevelDetail[levelIndex].LevelTime);
            }
            // A survival level gets one survival target and returns here, so every count below is
            // ignored and the mission page is not opened.
            if (LevelDetail[levelIndex].Survival)
            {
                TargetManager.Instance.AddTargetDetails(new TargetDetails(0, 0, 5, 0, TargetTypes.SurvivalTask));
                return;
            }
            // Each category with a positive count adds one target entry; zero adds nothing.
            if (LevelDetail[levelIndex].HumansCount > 0)
            {
                TargetManager.Instance.AddTargetDetails(new TargetDetails(0, 0, 1, LevelDetail[levelIndex].HumansCount, TargetTypes.Humans));
            }
            if (LevelDetail[levelIndex].VehiclesCount > 0)
            {
                TargetManager.Instance.AddTargetDetails(new TargetDetails(0, 0, 1, LevelDetail[levelIndex].VehiclesCount,TargetTypes.Vehicles));
            }
            if (LevelDetail[levelIndex].ArmysCount > 0)
            {
                TargetManager.Instance.AddTargetDetails(new TargetDetails(0, 0, 2, LevelDetail[levelIndex].ArmysCount,TargetTypes.Armys));
            }
            if (LevelDetail[levelIndex].TanksCount > 0)
            {
                TargetManager.Instance.AddTargetDetails(new TargetDetails(0, 0, 1, LevelDetail[levelIndex].TanksCount,TargetTypes.Tanks));
            }
            if (LevelDetail[levelIndex].JeepsCount > 0)
            {
                TargetManager.Instance.AddTargetDetails(new TargetDetails(0, 0, 1, LevelDetail[levelIndex].JeepsCount,TargetTypes.Jeeps));
            }
            if (LevelDetail[levelIndex].DronesCount > 0)
            {
                TargetManager.Instance.AddTargetDetails(new TargetDetails(0, 0, 1, LevelDetail[levelIndex].DronesCount,TargetTypes.Drone));
            }
            if (LevelDetail[levelIndex].HelicopterCount > 0)
            {
                TargetManager.Instance.AddTargetDetails(new TargetDetails(0, 0, 1, LevelDetail[levelIndex].HelicopterCount, TargetTypes.Helicopter));
            }
            UIHandler.Instance.MissionPage(true);
        }
    }
}
