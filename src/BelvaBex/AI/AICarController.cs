/*
 * Turns a car toward a target transform on level ground and works out its unit move direction, and
 * can swap that target for a chain of pooled waypoints laid along a parabola. ActiveParabolaPath
 * builds the chain, aims the car at its first link and then calls RotateTowardsTarget, which reads
 * target, so target must be set before that call.
 */
using UnityEngine;

namespace BelvaBex.AI
{
    public class AICarController : MonoBehaviour
    {
        protected internal Vector3 moveDirection = Vector3.zero;
        [SerializeField]
        protected internal Transform target;
        [SerializeField]
        protected internal float speed = 40, rotateSpeed = 5;
        protected internal Quaternion rotateDirection;
        protected internal bool startMoving;
        protected internal Vector3[] parabolicPositions;
        [SerializeField]
        protected internal bool brake;
        private Vector3 rotationTarget;



        /// <summary>
        /// rotate target in direction of way point
        /// </summary>
        public void RotateTowardsTarget()
        {
            // LookAt is used only to read the facing angles; the start rotation is saved here and
            // put back, so the car never pitches or rolls toward a target above or below it.
            rotateDirection = transform.rotation;
            transform.LookAt(target);
            rotationTarget = transform.localEulerAngles;
            rotationTarget.x = 0;
            rotationTarget.z = 0;
            transform.rotation = rotateDirection;
            rotateDirection = Quaternion.Euler(rotationTarget);
            // Before the car starts moving it snaps to the level heading; after that the new
            // heading is only held in rotateDirection.
            if (!startMoving)
                transform.rotation = rotateDirection;
            moveDirection = (target.position - transform.position).normalized;
        }

        public void ActiveParabolaPath(CarAIWayPoint carAIWayPoint)
        {
            target = carAIWayPoint.TargetTransform;
            Vector3 newTargetClone = carAIWayPoint.TransformPointInTargetDirection();
            Vector3 previousTargetClone = carAIWayPoint.transform.position;
            parabolicPositions = GameAIHandler.Instance.FindParabolaPath(transform.position, previousTargetClone, newTargetClone);
           GameObject[] cloneParabola = new GameObject[parabolicPositions.Length];
            // Walking backwards means each link's successor already exists when it is wired: with
            // three points, link 2 aims at the waypoint's TargetTransform, link 1 at link 2 and
            // link 0 at link 1. FindParabolaPath must return at least one point, since link 0
            // becomes the target.
            for (int i = parabolicPositions.Length - 1; i >= 0; i--)
            {
                cloneParabola[i] = Pooling.PoolManager.Instance.InstantiateCarAIWayPoint();
                cloneParabola[i].transform.position = parabolicPositions[i];
                if (i == parabolicPositions.Length - 1)
                {
                    cloneParabola[i].GetComponent<DynamicCarAIWayPoint>().targetTransform = carAIWayPoint.TargetTransform;
                }
                else
                {
                    cloneParabola[i].GetComponent<DynamicCarAIWayPoint>().targetTransform = cloneParabola[i + 1].transform;
                }
                cloneParabola[i].SetActive(true);
            }
            target = cloneParabola[0].transform;
            RotateTowardsTarget();

          

        }

    }
}
