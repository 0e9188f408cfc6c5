/*
 * Drives an enemy drone that chases the player on the NavMesh and keeps its turret aimed just
 * above the player. It fires pooled bullets at a fixed rate once within stopping distance. On
 * Awake it snaps to the nearest NavMesh point within 500 units and adds a NavMeshAgent; one second
 * after Start it takes the player from GameManager. Hits reduce health through CheckVehicleHealth.
 * When health is spent, BlastVehicle drops the drone with physics, plays an explosion and reports
 * the kill to TargetManager before disabling the script.
 */
using UnityEngine;
using UnityEngine.AI;

namespace BelvaBex
{
    public class HoverHelicopter : MonoBehaviour
    {
        private NavMeshAgent navMeshAgent;
        private Rigidbody _rigidbody;

        private Animator animator;
        
        public Transform Player;
        public Transform Turret;
        public Transform GunTransform;

        [Header("NavMeshAgent Properties")]
        public float NavmeshAgentStoppingDistance = 150;
        public float NavmeshAgentRadius = 25;
        public float NavmeshAgentSpeed = 15;

        [Range(0, 100)]
        public float health = 100;
        public GameObject MuzzelFlash;
        public GameObject BlastParticles;
        PlayerController _playerController;
        public float fireRate = 1;
        private float lastShot;

        [SerializeField] private AudioSource audioSource;

        [SerializeField] private AudioClip[] BlastSounds;

        NavMeshHit closeHitPosition;

        void Awake()
        {
            // The agent is added and configured only when a NavMesh point is found within 500
            // units.
            if (NavMesh.SamplePosition(transform.position, out closeHitPosition, 500, 1))
            {
                transform.position = closeHitPosition.position;
                gameObject.AddComponent<NavMeshAgent>();
                SetNavmeshProperties();
            }

            _rigidbody = GetComponent<Rigidbody>();
            animator = GetComponent<Animator>();
            // Taken from PlayerController.Instance first and replaced by GameManager.CurrentPlayer
            // one second after Start.
            _playerController = PlayerController.Instance;
        }

        void Start()
        {
            Invoke("GetCurrentPlayerTransform",1);
        }
        
        void SetNavmeshProperties()
        {
            // Configures the agent once. In the Egypt levels scene the radius is fixed at 5
            // instead of NavmeshAgentRadius.
            if (!navMeshAgent)
            {
                navMeshAgent = GetComponent<NavMeshAgent>();
                navMeshAgent.stoppingDistance = NavmeshAgentStoppingDistance;
                navMeshAgent.speed = NavmeshAgentSpeed;
                if (StaticVariables.Instance.ReturnGamePlayScene == SceneNames.EgyptLevels)
                {
                    navMeshAgent.radius = 5;
                }
                else
                {
                    navMeshAgent.radius = NavmeshAgentRadius;
                }
            }
        }

        void GetCurrentPlayerTransform()
        {
            if (GameManager.Instance)
            {
                Player = GameManager.Instance.CurrentPlayer.transform;
                _playerController = GameManager.Instance.CurrentPlayer;
            }
        }

        GameObject bullet;
        RaycastHit hit;

        public void ShootPlayer()
        {
            if (ObjectPooler.Instance)
            {
                bullet = ObjectPooler.Instance.GetPooledObject("Bullet");

                // When no pooled bullet is free, the shot is skipped.
                if (bullet == null)
                {
                    return;
                }
                bullet.SetActive(true);
                // Turning the flash off and back on restarts it on every shot.
                MuzzelFlash.SetActive(false);
                MuzzelFlash.SetActive(true);

                bullet.transform.position = GunTransform.position;
                bullet.transform.parent = null;
                // Here hit still holds the previous shot's raycast; the orientation is redone
                // below once a new raycast succeeds.
                bullet.transform.LookAt(hit.point);

                Bullet _bullet = bullet.GetComponent<Bullet>();

                if (_bullet != null)
                {
                    // Casts straight ahead from the turret. Only a hit sets the target point and
                    // 10 player damage on the bullet.
                    if (Physics.Raycast(Turret.position, Turret.TransformDirection(Vector3.forward), out hit, Mathf.Infinity))
                    {
                        _bullet.hitPoint = hit;
                        _bullet.PlayerHealthDamagevalue = 10;
                        _bullet.transform.LookAt(hit.point);
                        _bullet.Direction = hit.point;
                    }
                }
                bullet = null;
            }
        }

        Vector3 PlayerLookAtPosition;
        void LateUpdate()
        {
            // Stops chasing and firing while paused, before start and after finish. It also stops
            // before the player is known and after BlastVehicle disables the agent.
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
            
            PlayerLookAtPosition = Player.position;
            // Aims 5 units above the player's pivot.
            PlayerLookAtPosition.y += 5;
            Turret.transform.LookAt(PlayerLookAtPosition);
            if (navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
            {
                // Waits fireRate seconds between shots: with fireRate 1 and the last shot at 10.0,
                // the next fires once Time.time passes 11.0.
                if (Time.time > fireRate + lastShot)
                {
                    ShootPlayer();
                    lastShot = Time.time;
                }
                // While in range, spins the gun 1000 degrees per second around its z axis.
                GunTransform.Rotate(0, 0, 1000 * Time.deltaTime);
            }
            // The destination is refreshed every frame, in range or not.
            NavmeshMovement();
        }

        void NavmeshMovement()
        {
            navMeshAgent.SetDestination(Player.position);
        }

        public void CheckVehicleHealth(float damage)
        {
            // While the player can't shoot drones, a hit does no damage and only shows the upgrade
            // text.
            if (!_playerController.CanShootDrone)
            {
                _playerController.gameManager.ShowDinoUpgradeText();
                return;
            }
            // Health drops only while positive, and the blast comes on the first hit with health
            // already at or below zero. At 5 damage from 100, the 20th hit reaches 0 and the 21st
            // blasts.
            if (health > 0)
            {
                health -= damage;
            }
            else if (health <= 0)
            {
                BlastVehicle();
            }
        }

        void BlastVehicle()
        {
            // Disabling the agent first makes LateUpdate return early. The rigidbody then becomes
            // dynamic and gets a backward impulse of 10.
            navMeshAgent.enabled = false;
            if (_rigidbody)
            {
                _rigidbody.useGravity = true;
                _rigidbody.isKinematic = false;
                _rigidbody.AddForceAtPosition(Vector3.back * 10, transform.position, ForceMode.Impulse);
            }
            animator.enabled = false;
            if (BlastParticles)
            {
                BlastParticles.SetActive(true);
            }

            if (TargetManager.Instance)
            {
                TargetManager.Instance.DeathObject(LevelManager.TargetTypes.Drone);
            }
            PlayBlastSounds();
            // Clearing the tag removes the drone from tag-based lookups, and disabling the script
            // ends its LateUpdate.
            gameObject.tag = "Untagged";
            enabled = false;
        }

        void PlayBlastSounds()
        {
            audioSource.Stop();
            audioSource.loop = false;
            // Picks a random clip; BlastSounds must not be empty.
            audioSource.clip = BlastSounds[Random.Range(0, BlastSounds.Length)];
            audioSource.Play();
        }
    }
}
