using UnityEngine;

namespace BelvaBex.AI
{
    public class GameAIHandler : MonoBehaviour
    {
        public static GameAIHandler Instance;
        // Points laid on each path
        const int PathPointCount = 10;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Points of a quadratic curve from start, pulled toward control, to end, in order. Start is left out and
        /// the last point is end.
        /// </summary>
        public Vector3[] FindParabolaPath(Vector3 start, Vector3 control, Vector3 end)
        {
            Vector3[] points = new Vector3[PathPointCount];
            for (int i = 1; i <= PathPointCount; i++)
            {
                float t = (float)i / PathPointCount;
                points[i - 1] = (1 - t) * (1 - t) * start + 2 * (1 - t) * t * control + t * t * end;
            }
            return points;
        }
    }
}
