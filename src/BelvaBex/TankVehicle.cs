/*
 * Drives an enemy tank that follows the player over a navigation mesh, turns its turret toward the
 * player, fires pooled bullets, and explodes and recycles itself when destroyed. Awake snaps the
 * tank onto the mesh and sets up its agent. Start schedules a player lookup one second later, and
 * after that LateUpdate aims, fires on a cooldown and re-targets the agent every frame. Damage
 * arrives through CheckVehicleHealth. The Blasted flag is set by BlastVehicle and cleared by
 * ResetVehicle, and while it is set all per-frame work stops. ResetVehicle restores health and
 * visuals, then deactivates the object so it can be reused.
 */
using UnityEngine;
using UnityEngine.AI;

namespace BelvaBex
{
    public class TankVehicle : MonoBehaviour
    {
        [Range(0, 100)]
        public float health = 100f;

        /// <summary>
        /// Minimum number of seconds between shots, compared against Time.time and lastShot in
        /// LateUpdate; with 1 the tank fires at most once per second.
        /// </summary>
        public float fireRate = 1f;

        public Transform TurretBase, Turret;

        public Transform Player;

        public GameObject BlastParticles, TankMesh;

        public NavMeshAgent navMeshAgent;

        [Header("NavMeshAgent Properties")]

        public float NavmeshAgentStoppingDistance = 40f;

        public float NavmeshAgentRadius = 8f;

        public float NavmeshAgentSpeed = 15f;

        Rigidbody _rigidbody;

        public Transform ShootPivot;

        AudioSource AudioShootSource;

        [SerializeField]
        AudioSource TankAudioSource;
        [SerializeField]
        AudioClip[] BlastSounds;

        /// <summary>
        /// Stays true from the blast until ResetVehicle runs three seconds later. While it is true,
        /// LateUpdate exits early and further hits at zero health do not blast again.
        /// </summary>
        bool Blasted;

        void Awake()
        {
            // Searches up to 500 units from the placed position for the nearest point on the mesh
            // in area mask 1. Only when such a point is found is the tank moved there and given an
            // agent, so a tank far from any mesh gets no agent added here.
            if (NavMesh.SamplePosition(transform.position, out closeHitPosition, 500f, 1))
            {
                transform.position = closeHitPosition.position;
                gameObject.AddComponent<NavMeshAgent>();
                SetNavmeshProperties();
            }
           
            _rigidbody = GetComponent<Rigidbody>();
            // The shoot sound is read from the ShootPivot, so ShootPivot must be assigned before
            // Awake runs.
            AudioShootSource = ShootPivot.GetComponent<AudioSource>();
            if (BlastParticles)
            {
                BlastParticles.SetActive(false);
            }
            // Provisional reference; GetCurrentPlayerTransform replaces it with the game manager's
            // current player once the delay has passed.
            _playerController = PlayerController.Instance;
        }

        void SetNavmeshProperties()
        {
            // Fills in the agent values only when no agent was assigned in the Inspector, so an
            // agent assigned there keeps its own stopping distance, speed and radius.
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
            // Because of the one-second delay, Player keeps its Inspector value until the lookup
            // runs; if that value is null, LateUpdate does nothing until then.
            Invoke("GetCurrentPlayerTransform", 1f);
        }

        void GetCurrentPlayerTransform()
        {
            if (GameManager.Instance)
            {
                Player = GameManager.Instance.CurrentPlayer.transform;
                _playerController = GameManager.Instance.CurrentPlayer;
            }
        }

        PlayerController _playerController;
        /// <summary>
        /// Check Navmesh position frequently
        /// </summary>
        public void LateUpdate()
        {
            // Every guard must pass before the agent is queried. This way remainingDistance and
            // SetDestination are only used on an enabled agent that is on the mesh, and a blasted
            // tank neither aims nor moves.
            if (!GameManager.Instance.CanGamePlayResume)
                return;
            if (!Player)
                return;
            if (!navMeshAgent.enabled)
                return;

            if (!navMeshAgent.isOnNavMesh)
                return;

            if (Blasted)
                return;

            PlayerLookAtPosition = Player.position;
            // The barrel aims five units above the player's position, while the base below turns
            // toward the unraised position.
            PlayerLookAtPosition.y += 5f;

            if (navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
            {
                Turret.transform.LookAt(PlayerLookAtPosition);

                // The base is snapped to face the player only to read the target rotation. Its x
                // and z quaternion components are then copied back from the previous rotation, and
                // Slerp eases from the previous rotation toward the target by 5 × deltaTime each
                // frame, about 0.083 of the way at 60 fps.
                turretRotationPrevious = TurretBase.rotation;
                TurretBase.transform.LookAt(Player.position);
                turretRotation = TurretBase.rotation;

                turretRotation.x = turretRotationPrevious.x;
                turretRotation.z = turretRotationPrevious.z;

                TurretBase.rotation = Quaternion.Slerp(turretRotationPrevious, turretRotation, 5 * Time.deltaTime);

                // Shots fire only while the agent is within stopping distance. For example, with
                // fireRate 1 and lastShot 10.0, the next shot comes on the first frame after
                // Time.time passes 11.0.
                if (Time.time > fireRate + lastShot)
                {
                    ShootPlayer();
                    lastShot = Time.time;
                }
            }
            // The destination is refreshed every frame, even while in range, so the agent keeps
            // following a moving player.
            NavmeshMovement();
        }

        float lastShot;

        NavMeshHit closeHitPosition;

        Vector3 PlayerLookAtPosition;

        Quaternion turretRotation;
        Quaternion turretRotationPrevious;

        /// <summary>
        /// Move Tank Navmesh Based
        /// </summary>
        void NavmeshMovement()
        {
            if (navMeshAgent.isOnNavMesh)
                navMeshAgent.SetDestination(Player.position);
        }

        GameObject bullet;
        RaycastHit hit;
        /// <summary>
        /// Tank Shoot
        /// </summary>
        public void ShootPlayer()
        {   
            // Returns without firing or playing the sound when there is no pooler or the "Bullet"
            // pool gives back nothing.
            if (ObjectPooler.Instance)
            {
                bullet = ObjectPooler.Instance.GetPooledObject("Bullet");
                if (bullet == null)
                {
                    return;
                }
                bullet.SetActive(true);
                bullet.transform.position = ShootPivot.position;

                // Detached from any parent, so later movement of a former parent no longer moves
                // the bullet.
                bullet.transform.parent = null;
                bullet.transform.LookAt(hit.point);
                Bullet bulletFromPool = bullet.GetComponent<Bullet>();
               
                if (bulletFromPool != null)
                {
                    // Casts from the turret along its forward axis with no range limit. Only on a
                    // hit are the bullet's hit data, damage of 8 and direction set; on a miss
                    // those bullet fields are left unchanged.
                    if (Physics.Raycast(Turret.position, Turret.TransformDirection(Vector3.forward), out hit, Mathf.Infinity))
                    {
                        bulletFromPool.hitPoint = hit;
                        bulletFromPool.PlayerHealthDamagevalue = 8f;
                        bulletFromPool.transform.LookAt(hit.point);
                        bulletFromPool.Direction = hit.point;
                    }
                }
                bullet = null;

                AudioShootSource.Play();
            }
        }

        public void CheckVehicleHealth(float damage)
        {
            // While the player controller reports that it cannot damage tanks, a hit only shows
            // the upgrade text and health stays the same.
            if(!_playerController.CanShootTank)
            {
                _playerController.gameManager.ShowDinoUpgradeText();
                return;
            }
            // The blast happens on the hit that finds health already at or below zero, not on the
            // hit that brings it there. For example, at health 8 a hit of 8 leaves 0, and the next
            // hit calls BlastVehicle. Health can also go below zero, as 5 − 8 leaves −3.
            if (health > 0)
            {
                health -= damage;
            }
            else if (health <= 0 && !Blasted)
            {
                BlastVehicle();
            }
        }

        void BlastVehicle()
        {
            Blasted = true;

            // The agent is switched off so LateUpdate stops and physics can move the body. The
            // rigidbody then becomes non-kinematic with gravity and receives an upward impulse of
            // 10 at its own position.
            navMeshAgent.enabled = false;

            if (_rigidbody)
            {
                _rigidbody.useGravity = true;
                _rigidbody.isKinematic = false;
                _rigidbody.AddForceAtPosition(Vector3.up * 10f, transform.position, ForceMode.Impulse);
            }

            if (BlastParticles)
            {
                BlastParticles.SetActive(true);
            }

            if (TankMesh)
            {
                TankMesh.SetActive(false);
            }

            // Reports the kill to the target tracker as a tank, but only when a tracker exists.
            if(TargetManager.Instance)
            TargetManager.Instance.DeathObject(LevelManager.TargetTypes.Tanks);

            PlayBlastSound();

            // The tag stays cleared for the three seconds until ResetVehicle sets it back to
            // "Tank".
            gameObject.tag = "Untagged";

            Invoke("ResetVehicle", 3f);
        }

        void PlayBlastSound()
        {
            // With integer bounds, Random.Range never returns the upper bound, so any clip in
            // BlastSounds can be picked; the array must hold at least one clip.
            TankAudioSource.clip = BlastSounds[Random.Range(0, BlastSounds.Length)];
            TankAudioSource.Play();
        }

        void ResetVehicle()
        {
            Blasted = false;

            gameObject.tag = "Tank";

            if (BlastParticles)
            {
                BlastParticles.SetActive(false);
            }

            if (TankMesh)
            {
                TankMesh.SetActive(true);
            }

            // Restores full health and the physics and agent settings so the next activation
            // starts as a fresh tank. The object is then deactivated and stays hidden until it is
            // reactivated elsewhere.
            health = 100f;

            _rigidbody.useGravity = false;

            _rigidbody.isKinematic = true;
            navMeshAgent.enabled = true;
            gameObject.SetActive(false);
        }
    }
}
