/*
 * Drives a helicopter enemy that chases the player on the NavMesh, shoots from alternating muzzles
 * and explodes once its health is used up. Awake snaps it onto the NavMesh and adds its agent, and
 * the player reference is filled one second later. While that reference exists, the agent is
 * enabled and the helicopter has not blasted, LateUpdate aims the turret, fires inside stopping
 * range and keeps steering toward the player. Hits arrive through CheckVehicleHealth, which calls
 * BlastVehicle; that schedules ResetVehicle five seconds later to restore health, physics and tag
 * and then deactivate the object.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.AI;
namespace BelvaBex
{
public class Choper : MonoBehaviour
{
    /// <summary>
    /// Starts at 100 and is set back to 100 by ResetVehicle.
    /// </summary>
    [Range(0, 100)]
    public float health = 100;
    NavMeshAgent navMeshAgent;

    Rigidbody _rigidbody;
    Animator animator;
    [Header("NavMeshAgent Properties")]
    public float NavmeshAgentStoppingDistance = 300;
    public float NavmeshAgentRadius = 25;
    public float NavmeshAgentSpeed = 20;
    public Transform Player;
    public Transform TurretBase;
    public Transform Turret;
    public GameObject BlastParticles;
    public GameObject[] MuzzelFlashs;
    public Transform[] GunTransforms;
    [SerializeField]
    AudioSource GunAudioSource;
    [SerializeField]
    AudioSource _AuidoSource;
    [SerializeField]
    AudioClip[] BlastSounds;
    /// <summary>
    /// Set by BlastVehicle and cleared by ResetVehicle; while true, LateUpdate neither aims, shoots
    /// nor moves.
    /// </summary>
    bool Blasted;
    /// <summary>
    /// Minimum number of seconds between two shots.
    /// </summary>
    public float fireRate = 1f;

    NavMeshHit closeHitPosition;
    PlayerController _playerController;

    void Awake()
    {
        // Looks for NavMesh within 500 units using area mask 1; the agent is added and configured
        // only when such a point is found.
        if (NavMesh.SamplePosition(transform.position, out closeHitPosition, 500, 1))
        {
            transform.position = closeHitPosition.position;
            gameObject.AddComponent<NavMeshAgent>();
            SetNavmeshProperties();
        }
        _rigidbody = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        _playerController = PlayerController.Instance;
        // Replaces Player with the GameManager's current player after one second; until Player is
        // set, LateUpdate returns early.
        Invoke("GetCurrentPlayerTransform", 1);
    }
    void SetNavmeshProperties()
    {
        // Runs only while no agent is cached, so the agent is configured once.
        if(!navMeshAgent)
        {
            navMeshAgent = GetComponent<NavMeshAgent>();

            navMeshAgent.stoppingDistance = NavmeshAgentStoppingDistance;// Just to look as it is constantly following
            navMeshAgent.speed = NavmeshAgentSpeed;
            // Egypt levels use a fixed radius of 5 in place of NavmeshAgentRadius.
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
    float lastShot;
    Vector3 PlayerLookAtPosition;
    void LateUpdate()
    {
        if (!GameManager.Instance.CanGamePlayResume)
            return;
        if (!Player)
            return;
        if (!navMeshAgent.enabled)
            return;
        if (Blasted)
            return;

        PlayerLookAtPosition = Player.position;
        // Aims 5 units above the player's pivot.
        PlayerLookAtPosition.y += 5;
        Turret.transform.LookAt(PlayerLookAtPosition);

        // Shoots and spins the barrels only once the agent is within stopping distance; it keeps
        // following the player either way.
        if (navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
        {
            // With fireRate 1, a shot at 10.0 s blocks the next one until Time.time passes 11.0 s.
            if (Time.time > fireRate + lastShot)
            {
                ShootPlayer();
                lastShot = Time.time;
            }
            for (int i = 0; i < GunTransforms.Length; i++)
            {
                if (GunTransforms[i])
                {
                    // Spins each barrel about its local z axis at 1000 degrees per second.
                    GunTransforms[i].Rotate(0, 0, 1000 * Time.deltaTime);
                }
            }

        }
        NavmeshMovement();
    }

    void NavmeshMovement()
    {
        navMeshAgent.SetDestination(Player.position);
    }
    public void CheckVehicleHealth(float damage)
    {
        // While the player cannot shoot helicopters, the damage is ignored and an upgrade hint is
        // shown.
        if (!_playerController.CanShootHelicopter)
        {
            _playerController.gameManager.ShowDinoUpgradeText();
            return;
        }
        // A hit only lowers health; the blast comes on the next hit after health has reached zero
        // or below. Starting at 100 with damage 40: 60, 20, -20, then the fourth hit blasts.
        if (health > 0)
        {
            health -= damage;
        }
        else if (health <= 0)
        {
            BlastVehicle();
        }

    }
    GameObject bullet;
    RaycastHit hit;

    public void ShootPlayer()
    {
        if (ObjectPooler.Instance)
        {
            bullet = ObjectPooler.Instance.GetPooledObject("Bullet");
            if (bullet != null)
            {
                bullet.SetActive(true);
            }
            else
            {
                return;
            }
            // Each shot starts at whichever muzzle flash GetMusscleFlash has just turned on.
            bullet.transform.position = GetMusscleFlash();
            bullet.transform.parent = null;
            bullet.transform.LookAt(hit.point);
            Bullet bulletFromPool = bullet.GetComponent<Bullet>();
            if (bulletFromPool != null)
            {
                // Casts along the turret's forward axis with no range limit; damage 14 and the aim
                // point are given to the bullet only when this ray hits something.
                if (Physics.Raycast(Turret.position, Turret.TransformDirection(Vector3.forward), out hit, Mathf.Infinity))
                {
                    bulletFromPool.hitPoint = hit;
                    bulletFromPool.PlayerHealthDamagevalue = 14;
                    bulletFromPool.transform.LookAt(hit.point);
                    bulletFromPool.Direction = hit.point;
                }
            }
            bullet = null;
            GunAudioSource.Play();
        }

    }
    void BlastVehicle()
    {
        Blasted = true;
        // Disabling the agent also makes LateUpdate return early until ResetVehicle enables it
        // again.
        navMeshAgent.enabled = false;
        if (_rigidbody)
        {
            _rigidbody.useGravity = true;
            // Gives physics control to the rigidbody so it falls under gravity and takes the
            // backward impulse.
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
            TargetManager.Instance.DeathObject(LevelManager.TargetTypes.Helicopter);
        }
        PlayBlastSound();
        // Clearing the tag stops the wreck from counting as a helicopter until ResetVehicle sets
        // "Choper" again.
        gameObject.tag = "Untagged";
        Invoke("ResetVehicle", 5);
    }
    void PlayBlastSound()
    {
        _AuidoSource.Stop();
        _AuidoSource.loop = false;
        // The integer Random.Range excludes its upper bound, so any clip in the array can be
        // picked.
        _AuidoSource.clip = BlastSounds[Random.Range(0, BlastSounds.Length)];
        _AuidoSource.Play();

    }
    void ResetVehicle()
    {
        Blasted = false;
        gameObject.tag = "Choper";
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
    int flashIndex;
    /// <summary>
    /// Switches off every flash, then alternates between flashes 1 and 0: the first call lights
    /// index 1, the next index 0, and so on.
    /// </summary>
    Vector3 GetMusscleFlash()
    {
        for (int i = 0; i < GunTransforms.Length; i++)
        {
            MuzzelFlashs[i].gameObject.SetActive(false);
        }
        if (flashIndex == 0)
        {
            flashIndex = 1;
        }
        else { flashIndex = 0; }
        MuzzelFlashs[flashIndex].gameObject.SetActive(true);
        return MuzzelFlashs[flashIndex].transform.position;
    }
}
}
