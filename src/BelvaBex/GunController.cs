/*
 * Sits on the player dino beside its PlayerController. Each physics step it turns the gun toward
 * the camera's aim point while the dino has a gun, and Fire launches a pooled bullet from
 * alternating muzzle flashes toward a raycast hit. GameManager assigns _cameraController after
 * spawning the dino, so aiming begins only then.
 */
using UnityEngine;

namespace BelvaBex
{
    public class GunController : MonoBehaviour
    {

        /// <summary>
        /// Holds the most recently awakened instance, which GameManager reads right after spawning
        /// a dino.
        /// </summary>
        public static GunController Instance;
        private PlayerController _playerController;
        [HideInInspector]
        public CameraController _cameraController;
        public Transform Gun;
        public ParticleSystem[] MuzzelFlashs;

        AudioSource audioSource;
        Vector3 gunRotation;
        [SerializeField] private float EnemyDamage = 5;
        private GameObject bullet;

        void Awake()
        {
            Instance = this;
            _playerController = GetComponent<PlayerController>();
            audioSource = Gun.GetComponent<AudioSource>();
        }



        void FixedUpdate()
        {
           
            if (_playerController.WithGun)
            {
                // Null until GameManager.ActivatePlayerDino assigns it.
                if(_cameraController)
                {
                    Gun.transform.LookAt(_cameraController.GunAimPoint);
                }
            }
        }


        public void Fire(RaycastHit hit)
        {
            // A miss with no collider fires nothing.
            if (hit.collider != null)
            {
                if(ObjectPooler.Instance)
                {
                    bullet = ObjectPooler.Instance.GetPooledObject("Bullet");
               
                    if (bullet != null)
                    {
                        bullet.SetActive(true);
                    }

                    bullet.transform.position = GetMusscleFlash();
                    bullet.transform.parent = null;
                    bullet.transform.LookAt(hit.point);

                    // Marks the bullet as player-fired with EnemyDamage (default 5), aimed at the
                    // hit point, and passes the full RaycastHit.
                    Bullet _bullet = bullet.GetComponent<Bullet>();

                    if (_bullet != null)
                    {
                        _bullet.PlayerBullet = true;
                        _bullet.EnemyHealthDamagevalue = EnemyDamage;
                        _bullet.Direction = hit.point;
                        _bullet.hitPoint = hit;
                    }
                    audioSource.Play();
                    bullet = null;
                }
            }
        }

        int flashIndex;
        /// <summary>
        /// Hides every flash, then toggles flashIndex between 0 and 1, so shots come from
        /// alternating barrels: the first call uses flash 1, the next flash 0. MuzzelFlashs needs
        /// at least two entries.
        /// </summary>
        Vector3 GetMusscleFlash()
        {
            for (int i = 0; i < MuzzelFlashs.Length; i++)
            {
                MuzzelFlashs[i].gameObject.SetActive(false);
            }
            if (flashIndex == 0)
            {
                flashIndex = 1;
            }
            else
            {
                flashIndex = 0;
            }
            MuzzelFlashs[flashIndex].gameObject.SetActive(true);
            return MuzzelFlashs[flashIndex].transform.position;
        }


    }
}
