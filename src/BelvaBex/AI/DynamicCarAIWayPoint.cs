using UnityEngine;

namespace BelvaBex.AI
{
    /// <summary>
    /// A pooled waypoint laid on a car's curved path, leading to targetTransform
    /// </summary>
    public class DynamicCarAIWayPoint : MonoBehaviour
    {
        public Transform targetTransform;
    }
}
