using UnityEngine;

namespace BelvaBex.AI
{
    public class CarAIWayPoint : MonoBehaviour
    {
        public Transform TargetTransform;

        public Vector3 TransformPointInTargetDirection()
        {
            return TargetTransform.position;
        }
    }
}
