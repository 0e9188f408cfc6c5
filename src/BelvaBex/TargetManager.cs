/*
 * Tracks a level's kill targets and spawns the units they count. AddTargetDetails puts each target
 * in the next mission-panel slot and brings TargetCount units into play. For a survival task it
 * instead shows the survive texts and starts the timer. DeathObject is called as units go down; it
 * raises the matching count and adds that target's points to the score. Once every recorded target
 * is met, it ends the level with the tutorial-complete or level-complete page.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelvaBex
{
    /// <summary>
    /// One level target: how many of a type are to be taken, how many are, and the score each gives.
    /// </summary>
    public class TargetDetails
    {
        public int CurrentCount;
        /// <summary>
        /// Slot indexes the mission panel's parallel arrays; whatever value the caller passes is
        /// overwritten by AddTargetDetails.
        /// </summary>
        public int Slot;
        public int Points;
        public int TargetCount;
        public LevelManager.TargetTypes TargetType;

        public TargetDetails(int currentCount, int slot, int points, int targetCount, LevelManager.TargetTypes targetType)
        {
            CurrentCount = currentCount;
            Slot = slot;
            Points = points;
            TargetCount = targetCount;
            TargetType = targetType;
        }
    }

    /// <summary>
    /// Keeps the level's targets on the mission panel, puts them into play and wins the level when all are met.
    /// Humans, soldiers and cars come in at the first spawn point, enemies at the others, each next one nearer the dino.
    /// </summary>
    public class TargetManager : MonoBehaviour
    {
        public static TargetManager Instance;
        [HideInInspector]
        public Transform[] SpawnPoints;
        [HideInInspector]
        public bool IsSurviveTask;
        List<TargetDetails> targets = new List<TargetDetails>();
        /// <summary>
        /// Counts enemies placed so far across all enemy targets, so each new enemy takes the next
        /// spawn point in turn.
        /// </summary>
        int enemiesPlaced;

        void Awake()
        {
            Instance = this;
            StaticVariables.Instance.Score = 0;
        }

        public void AddTargetDetails(TargetDetails details)
        {
            MissionPanal panal = MissionPanal.Instance;
            if (details.TargetType == LevelManager.TargetTypes.SurvivalTask)
            {
                IsSurviveTask = true;
                panal.SurviveText.gameObject.SetActive(true);
                panal.SurviveTextOnPage.gameObject.SetActive(true);
                LevelTimeManager.Instance.StartGameTimer();
                return;
            }
            // Slots follow the order targets are added (0, 1, 2, ...), so the panel arrays need at
            // least that many entries.
            details.Slot = targets.Count;
            targets.Add(details);
            panal.MissionTargetText.SetActive(true);
            panal.MissionTargets[details.Slot].SetActive(true);
            panal.MissionTargetsOnPage[details.Slot].SetActive(true);
            panal.MissionTextOnPage[details.Slot].text = details.TargetType.ToString();
            ShowCount(details);
            for (int i = 0; i < details.TargetCount; i++)
            {
                PutInPlay(details.TargetType, i);
            }
        }

        void ShowCount(TargetDetails details)
        {
            MissionPanal.Instance.MissionTexts[details.Slot].text = details.CurrentCount + "/" + details.TargetCount;
            MissionPanal.Instance.MissionCountTextsOnPage[details.Slot].text = details.CurrentCount + "/" + details.TargetCount;
        }

        void PutInPlay(LevelManager.TargetTypes type, int index)
        {
            GameObject target;
            // Lays non-enemy units on a grid of five columns 3 units apart around the first spawn
            // point: index 7 gives ((7%5-2)*3, 0, 7/5*3) = (0, 0, 3).
            Vector3 offset = new Vector3((index % 5 - 2) * 3, 0, index / 5 * 3);
            switch (type)
            {
                case LevelManager.TargetTypes.Humans:
                    // The index cycles through the prefab variants; with 3 human prefabs, index 4
                    // uses prefab 1.
                    target = Pooling.PoolManager.Instance.InstantiateHumanAI(index % Pooling.PoolManager.Instance.PrefabsAIHuman.Length);
                    break;
                case LevelManager.TargetTypes.Armys:
                    target = Pooling.PoolManager.Instance.InstantiatePoliceAI(index % Pooling.PoolManager.Instance.PrefabsAIPolice.Length);
                    break;
                case LevelManager.TargetTypes.Vehicles:
                    target = Pooling.PoolManager.Instance.InstantiateCarAI(index % Pooling.PoolManager.Instance.PrefabsAICar.Length);
                    break;
                default:
                    target = ObjectPooler.Instance.GetPooledObject(EnemyTag(type));
                    // Enemies use every spawn point but the first, or the only point when there is
                    // just one; with 4 points, enemyPoints is 3.
                    int enemyPoints = Mathf.Max(1, SpawnPoints.Length - 1);
                    offset = new Vector3(0, 0, -enemiesPlaced / enemyPoints * 20);
                    // Enemies go round-robin over points 1 to 3, and each full round sits 20 units
                    // further back on z: the fifth enemy (enemiesPlaced 4) lands at point 4-3+1 =
                    // 2 with offset -4/3*20 = -20.
                    target.transform.position = SpawnPoints[SpawnPoints.Length - enemyPoints + enemiesPlaced % enemyPoints].position + offset;
                    enemiesPlaced++;
                    target.SetActive(true);
                    return;
            }
            target.transform.position = SpawnPoints[0].position + offset;
            target.SetActive(true);
        }

        static string EnemyTag(LevelManager.TargetTypes type)
        {
            switch (type)
            {
                case LevelManager.TargetTypes.Tanks:
                    return "Tank";
                case LevelManager.TargetTypes.Jeeps:
                    return "Jeep";
                case LevelManager.TargetTypes.Drone:
                    return "Drone";
                // Every type not listed above maps to the Choper pool tag.
                default:
                    return "Choper";
            }
        }

        /// <summary>
        /// Counts a kill of a targeted type; meeting every target wins the level.
        /// </summary>
        public void DeathObject(LevelManager.TargetTypes type)
        {
            // Find returns only the first target of a type, so a type added twice counts only
            // toward its first entry.
            TargetDetails details = targets.Find(t => t.TargetType == type);
            // Kills of untargeted types, kills past the goal and kills after the level has
            // finished change nothing.
            if (details == null || details.CurrentCount >= details.TargetCount || GameManager.Instance.isGameFinished)
            {
                return;
            }
            details.CurrentCount++;
            StaticVariables.Instance.Score += details.Points;
            ShowCount(details);
            if (details.CurrentCount < details.TargetCount)
            {
                return;
            }
            MissionPanal.Instance.TickMarks[details.Slot].SetActive(true);
            if (targets.TrueForAll(t => t.CurrentCount >= t.TargetCount))
            {
                GameManager.Instance.isGameFinished = true;
                LevelTimeManager.Instance.StartTimer = false;
                // On level 2 with help available, the tutorial-complete page is shown instead of
                // level complete.
                if (StaticVariables.Instance.SelectedLevel == 2 && StaticVariables.Instance.IsHelpAvailable)
                {
                    GameManager.Instance.ShowTutorialComplete();
                }
                else
                {
                    GameManager.Instance.ShowLevelComplete();
                }
            }
        }
    }
}
