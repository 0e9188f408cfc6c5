using UnityEngine;

namespace BelvaBex.AI
{
    /// <summary>
    /// A waypoint on a road, leading to TargetTransform
    /// </summary>
    public class CarAIWayPoint : MonoBehaviour
    {
        public Transform TargetTransform;
        // How far ahead of the waypoint a car's turn ends
        const float TurnEndDistance = 5f;

        /// <summary>
        /// A point ahead of this waypoint toward its target (never past it), where a car's turn ends
        /// </summary>
        public Vector3 TransformPointInTargetDirection()
        {
            return Vector3.MoveTowards(transform.position, TargetTransform.position, TurnEndDistance);
        }
    }
}
