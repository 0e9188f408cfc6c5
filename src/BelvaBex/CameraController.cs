using UnityEngine;

namespace BelvaBex
{
    /// <summary>
    /// Follows the dino and keeps the gun's aim point on what lies straight ahead of it. Shots go at that
    /// point: on a tap, or by themselves at a steady rate under AutoShoot while an enemy is ahead.
    /// </summary>
    public class CameraController : MonoBehaviour
    {
        public static CameraController Instance;
        [HideInInspector]
        public Transform target;
        [HideInInspector]
        public PlayerController _playerController;
        [HideInInspector]
        public Vector3 GunAimPoint;
        [SerializeField]
        Vector3 Offset = new Vector3(0, 15, -30);
        [SerializeField]
        float AimDistance = 500;
        [SerializeField]
        float AutoShootRate = 0.25f;
        float lastAutoShot;

        void Awake()
        {
            Instance = this;
        }

        bool AimAhead(out RaycastHit hit)
        {
            // The ray starts inside the dino's own collider, so it never hits the dino.
            return Physics.Raycast(target.position + Vector3.up * 3, target.forward, out hit, AimDistance);
        }

        void LateUpdate()
        {
            if (!target)
            {
                return;
            }
            transform.position = target.position + target.rotation * Offset;
            transform.LookAt(target);
            RaycastHit hit;
            bool ahead = AimAhead(out hit);
            GunAimPoint = ahead ? hit.point : target.position + target.forward * AimDistance;
            if (ahead && GameManager.Instance.shootType == GameManager.ShootType.AutoShoot && _playerController.WithGun
                && GameManager.Instance.CanGamePlayResume && Time.time > lastAutoShot + AutoShootRate
                && (hit.collider.GetComponent<JeepVehicle>() || hit.collider.GetComponent<TankVehicle>()
                    || hit.collider.GetComponent<Choper>() || hit.collider.GetComponent<HoverHelicopter>()))
            {
                lastAutoShot = Time.time;
                GunController.Instance.Fire(hit);
            }
        }

        public void ManualShootButton()
        {
            RaycastHit hit;
            if (AimAhead(out hit))
            {
                GunController.Instance.Fire(hit);
            }
        }
    }
}
