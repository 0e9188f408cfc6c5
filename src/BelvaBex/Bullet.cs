/*
 * Moves a pooled bullet each frame toward a fixed world point at Speed units a second. When it
 * reaches that point exactly, it applies damage using the stored raycast hit, then resets itself
 * and deactivates so the pool can hand it out again. Whoever fires it sets Direction, hitPoint,
 * PlayerBullet and the damage values before it is active.
 */
using UnityEngine;

namespace BelvaBex
{
    /// <summary>
    /// Flies to Direction; on arrival a player's bullet damages the vehicle it was aimed at and an enemy's
    /// bullet the dino, then it goes back to its pool.
    /// </summary>
    public class Bullet : MonoBehaviour
    {
        [HideInInspector]
        public bool PlayerBullet;
        [HideInInspector]
        public float EnemyHealthDamagevalue;
        [HideInInspector]
        public float PlayerHealthDamagevalue;
        [HideInInspector]
        public Vector3 Direction;
        [HideInInspector]
        public RaycastHit hitPoint;
        [SerializeField]
        float Speed = 300;

        void Update()
        {
            // MoveTowards never overshoots, so the position lands exactly on Direction and the
            // equality check fires; at 300 units a second and 1/30 s frames, a bullet covers 10
            // units a frame.
            transform.position = Vector3.MoveTowards(transform.position, Direction, Speed * Time.deltaTime);
            if (transform.position == Direction)
            {
                Arrive();
            }
        }

        void Arrive()
        {
            // A default RaycastHit has no collider, so a shot that hit nothing just goes back to
            // the pool without damage.
            if (hitPoint.collider)
            {
                GameObject target = hitPoint.collider.gameObject;
                if (PlayerBullet)
                {
                    if (target.GetComponent<JeepVehicle>())
                    {
                        target.GetComponent<JeepVehicle>().CheckVehicleHealth(EnemyHealthDamagevalue);
                    }
                    if (target.GetComponent<TankVehicle>())
                    {
                        target.GetComponent<TankVehicle>().CheckVehicleHealth(EnemyHealthDamagevalue);
                    }
                    if (target.GetComponent<Choper>())
                    {
                        target.GetComponent<Choper>().CheckVehicleHealth(EnemyHealthDamagevalue);
                    }
                    if (target.GetComponent<HoverHelicopter>())
                    {
                        target.GetComponent<HoverHelicopter>().CheckVehicleHealth(EnemyHealthDamagevalue);
                    }
                }
                else if (target.GetComponent<PlayerController>())
                {
                    target.GetComponent<PlayerController>().TakeDamage(PlayerHealthDamagevalue);
                }
            }
            // Cleared so that a reused bullet does not carry the last shooter's side or target.
            PlayerBullet = false;
            hitPoint = new RaycastHit();
            gameObject.SetActive(false);
        }
    }
}
