/*
 * Drives an enemy vehicle across the navigation mesh toward the current player, aiming its turret
 * and firing pooled bullets once it is within stopping distance, and spinning its wheels while it
 * is still travelling. Awake snaps it onto the mesh and adds the agent, Start fetches the player
 * half a second later, and LateUpdate runs the chase-and-shoot loop each frame. Damage arrives
 * through CheckVehicleHealth; once health is spent, BlastVehicle hands the body to physics with
 * particles and sound, and ResetVehicle restores every setting three seconds later before
 * deactivating the object.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
namespace BelvaBex
{
    public class JeepVehicle : MonoBehaviour
    {
        public Transform TurretBase;
        public Transform Turret;
        public Transform Player;
        /// <summary>
        /// GetMusscleFlash reads indices 0 and 1 and hides one entry per gun, so this needs at
        /// least two entries and no fewer than GunTransforms.
        /// </summary>
        public GameObject[] MuzzelFlashs;
        public Transform[] GunTransforms;
        Animator Anim;
        Rigidbody _rigidbody;
        /// <summary>
        /// SetNavmeshProperties fills this only while it is still unset.
        /// </summary>
        [HideInInspector]
        public NavMeshAgent navMeshAgent;
        public GameObject BlastParticles;
        public Transform[] WheelTransforms;
        [Range(0, 100)]
        public float health = 100;
        [Header("NavMeshAgent Properties")]
        public float NavmeshAgentStoppingDistance = 40;
        public float NavmeshAgentRadius = 15;
        public float NavmeshAgentSpeed = 15;
        public float fireRate = 1.0f;
        /// <summary>
        /// Time.time of the latest shot, compared with fireRate in LateUpdate.
        /// </summary>
        float lastShot;
        /// <summary>
        /// Set by BlastVehicle and cleared by ResetVehicle; while set, LateUpdate does nothing and
        /// CheckVehicleHealth will not blast again.
        /// </summary>
        bool Blasted;
        NavMeshHit closeHitPosition;
        PlayerController _playerContoller;

        [SerializeField]
        AudioSource gunAudioSource;
        [SerializeField]
        AudioSource JeepAudioSource;
        [SerializeField]
        AudioClip[] BlastSounds;
        private void Awake()
        {
            // Searches for the nearest mesh point within 500 units; only when one is found is the
            // vehicle moved there and given an agent.
            if (NavMesh.SamplePosition(transform.position, out closeHitPosition, 500, 1))
            {
                transform.position = closeHitPosition.position;
                gameObject.AddComponent<NavMeshAgent>();
                SetNavmeshProperties();
            }
            if (BlastParticles)
            {
                BlastParticles.SetActive(false);
            }
            Anim = GetComponent<Animator>();
            // The Animator stays off until the vehicle is within firing range.
            Anim.enabled = false;
            _rigidbody = GetComponent<Rigidbody>();
            // Provisional reference; GetCurrentPlayerTransform replaces it with the game manager's
            // current player.
            _playerContoller = PlayerController.Instance;
        }
        void SetNavmeshProperties()
        {
            if (!navMeshAgent)
            {
                navMeshAgent = GetComponent<NavMeshAgent>();
                navMeshAgent.stoppingDistance = NavmeshAgentStoppingDistance;
                navMeshAgent.speed = NavmeshAgentSpeed;
                navMeshAgent.radius = NavmeshAgentRadius;
            }
        }

        void Start()
        {
            // Until this runs, Player may be unset and LateUpdate returns early.
            Invoke("GetCurrentPlayerTransform", 0.5f);
        }

        void GetCurrentPlayerTransform()
        {
            if (GameManager.Instance)
            {
                Player = GameManager.Instance.CurrentPlayer.transform;
                _playerContoller = GameManager.Instance.CurrentPlayer;
            }
        }

        public void LateUpdate()
        {
            // Each guard ends the frame early: play paused, no player yet, agent switched off, or
            // vehicle blasted.
            if (!GameManager.Instance.CanGamePlayResume)
            {
                return;
            }
            if (!Player)
            {
                return;
            }
            if (!navMeshAgent.enabled)
            {
                return;
            }
            if (Blasted)
            {
                return;
            }
            PlayerLookAtPosition = Player.position;
            PlayerLookAtPosition.y += 5;
            // Within stopping distance the vehicle aims and fires; otherwise it only drives and
            // turns its wheels.
            if (navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
            {
                TurretBase.transform.LookAt(PlayerLookAtPosition);
                Turret.transform.LookAt(PlayerLookAtPosition);
                // With fireRate 1 and a shot at 10.0 s, the next shot fires on the first frame
                // after 11.0 s.
                if (Time.time > fireRate + lastShot)
                {
                    ShootPlayer();
                    lastShot = Time.time;
                }
                for (int i = 0; i < GunTransforms.Length; i++)
                {
                    GunTransforms[i].Rotate(0f, 0f, 1000 * Time.deltaTime);
                }
                Anim.enabled = true;
            }
            else
            {
                Anim.enabled = false;
                for (int i = 0; i < WheelTransforms.Length; i++)
                {
                    if (WheelTransforms[i])
                    {
                        // Wheel spin scales with agent speed: speed 15 gives 300 degrees per
                        // second.
                        WheelTransforms[i].transform.Rotate(Time.deltaTime * (navMeshAgent.speed * 20), 0f, 0f);
                    }

                }
            }

            // Runs in both branches, so the destination follows the player every frame.
            NavmeshMovement();
        }

        void NavmeshMovement()
        {
            navMeshAgent.SetDestination(Player.position);
        }
        public void ShootPlayer()
        {
            // Returns without firing or sound when the pool or a pooled bullet is unavailable.
            if (ObjectPooler.Instance)
            {
                bullet = ObjectPooler.Instance.GetPooledObject("Bullet");
                if (bullet == null)
                {
                    return;
                }
                bullet.SetActive(true);
                bullet.transform.position = GetMusscleFlash();
                bullet.transform.parent = null;
                bullet.transform.LookAt(hit.point);
                var bulletFromPool = bullet.GetComponent<Bullet>();
                if (bulletFromPool != null)
                {
                    // Casts along the turret's forward axis; only when it strikes something are
                    // the hit, a damage of 6 and the direction handed to the bullet.
                    if (Physics.Raycast(Turret.position, Turret.TransformDirection(Vector3.forward), out hit))
                    {
                        bulletFromPool.hitPoint = hit;
                        bulletFromPool.PlayerHealthDamagevalue = 6;
                        bulletFromPool.transform.LookAt(hit.point);
                        bulletFromPool.Direction = hit.point;
                    }
                }               
                bullet = null;
                gunAudioSource.Play();
            }

        }
        GameObject bullet;
        RaycastHit hit;
        int flashIndex;
        Vector3 GetMusscleFlash()
        {
            for (int i = 0; i < GunTransforms.Length; i++)
            {
                MuzzelFlashs[i].gameObject.SetActive(false);
            }
            // Flips between 0 and 1 on each call, so shots alternate between the first two
            // flashes.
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
        public void CheckVehicleHealth(float damage)
        {
            // While the player cannot damage jeeps, the hit is ignored and an upgrade message is
            // shown.
            if (!_playerContoller.CanShootJeep)
            {
                _playerContoller.gameManager.ShowDinoUpgradeText();
                return;
            }
            // Health drops only while positive, and the blast waits for the following hit: from
            // 100, hits of 60, 60 and any third leave 40, then -20, then blast.
            if (health > 0)
            {
                health -= damage;
            }
            else if (health <= 0 && !Blasted)
            {
                BlastVehicle(true);
            }
        }
        Vector3 PlayerLookAtPosition;
        public void BlastVehicle(bool forceRequired = false)
        {
            Blasted = true;
            // With the agent off and the body made non-kinematic, physics alone moves the wreck.
            navMeshAgent.enabled = false;
            if (_rigidbody)
            {
                _rigidbody.useGravity = true;
                _rigidbody.isKinematic = false;
                if (forceRequired)
                {
                    _rigidbody.AddForceAtPosition(Vector3.up * 10f, transform.position, ForceMode.Impulse);
                }
            }
            if (BlastParticles)
            {
                BlastParticles.SetActive(true);
            }
            if (TargetManager.Instance)
            {
                TargetManager.Instance.DeathObject(LevelManager.TargetTypes.Jeeps);
            }
            PlayBlastSounds();
            // Until ResetVehicle restores "Jeep", tag-based checks no longer see this object as a
            // jeep.
            gameObject.tag = "Untagged";
            Invoke("ResetVehicle", 3f);
        }
        void PlayBlastSounds()
        {
            // Integer Random.Range excludes its upper bound, so any index from 0 to Length - 1 can
            // play; the array must not be empty.
            JeepAudioSource.clip = BlastSounds[UnityEngine.Random.Range(0, BlastSounds.Length)];
            JeepAudioSource.Play();
        }
        /// <summary>
        /// Undoes every change BlastVehicle made, restores full health and leaves the object
        /// inactive, so it reappears only if other code re-enables it.
        /// </summary>
        void ResetVehicle()
        {
            Blasted = false;
            gameObject.tag = "Jeep";
            if (BlastParticles)
            {
                BlastParticles.SetActive(false);
            }
            health = 100;
            _rigidbody.useGravity = false;
            _rigidbody.isKinematic = true;
            navMeshAgent.enabled = true;
            gameObject.SetActive(false);
        }
    }
}
