using UnityEngine;

namespace BelvaBex
{
    public class CameraController : MonoBehaviour
    {
        public static CameraController Instance;
        public Transform target;
        [HideInInspector]
        public PlayerController _playerController;
        public Vector3 GunAimPoint;

        void Awake()
        {
            Instance = this;
        }

        public void ManualShootButton()
        {
        }
    }
}
