using UnityEngine;

namespace BelvaBex.AI
{
    public class GameAIHandler : MonoBehaviour
    {
        public static GameAIHandler Instance;

        void Awake()
        {
            Instance = this;
        }

        public Vector3[] FindParabolaPath(Vector3 start, Vector3 control, Vector3 end)
        {
            return new Vector3[] { end };
        }
    }
}
