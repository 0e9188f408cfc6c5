using UnityEngine;

namespace BelvaBex
{
    public class TargetDetails
    {
        public TargetDetails(int a, int b, int points, int count, LevelManager.TargetTypes type)
        {
        }
    }

    public class TargetManager : MonoBehaviour
    {
        public static TargetManager Instance;
        public Transform[] SpawnPoints;
        public bool IsSurviveTask;

        void Awake()
        {
            Instance = this;
        }

        public void AddTargetDetails(TargetDetails details)
        {
        }

        public void DeathObject(LevelManager.TargetTypes type)
        {
        }
    }
}
