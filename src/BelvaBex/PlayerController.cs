using UnityEngine;

namespace BelvaBex
{
    public class PlayerController : MonoBehaviour
    {
        public static PlayerController Instance;
        public bool WithGun;
        public bool CanShootJeep, CanShootTank, CanShootDrone, CanShootHelicopter;
        [HideInInspector]
        public GameManager gameManager;
        public GameObject _ObjectCrash;
        [HideInInspector]
        public bool DinoEating, DinoCrashing, DinoThrowing;

        void Awake()
        {
            Instance = this;
        }

        public void Eat()
        {
        }

        public void Crush()
        {
        }

        public void ThrowObject()
        {
        }

        public void ResumePlayerDino()
        {
        }
    }
}
