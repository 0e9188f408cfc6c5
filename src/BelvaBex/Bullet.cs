using UnityEngine;

namespace BelvaBex
{
    public class Bullet : MonoBehaviour
    {
        public bool PlayerBullet;
        public float EnemyHealthDamagevalue;
        public float PlayerHealthDamagevalue;
        public Vector3 Direction;
        public RaycastHit hitPoint;
    }
}
