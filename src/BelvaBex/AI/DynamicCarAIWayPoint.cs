using UnityEngine;

namespace BelvaBex.AI
{
    public class DynamicCarAIWayPoint : MonoBehaviour
    {
        public Transform targetTransform;
    }
}
