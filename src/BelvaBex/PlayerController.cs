/*
 * Drives the player's dino while gameplay can resume. Each frame it finds the nearest human,
 * soldier or vehicle within Reach and shows or hides GameManager's Eat, Crush and Throw buttons to
 * match. When a button calls Eat, Crush or ThrowObject, it plays the animation, disables the
 * target and reports the kill to TargetManager. Enemy bullets lower health through TakeDamage,
 * which at zero either opens a one-time resume offer or fails the level. ResumePlayerDino then
 * restores full health.
 */
using System.Linq;
using UnityEngine;

namespace BelvaBex
{
    /// <summary>
    /// The player's dino: eats humans and soldiers, crushes cars and throws either when they are within
    /// reach, and takes the enemies' bullets on its health.
    /// </summary>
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
        [SerializeField]
        float MaxHealth = 500;
        [SerializeField]
        float Reach = 20;
        [SerializeField]
        float ActionTime = 1;
        [SerializeField]
        float ThrowDistance = 40;

        static readonly string[] EdibleTags = { "Human", "Army" };
        static readonly string[] CarTags = { "Vehicle" };
        float health;
        bool dead;
        Animator animator;

        void Awake()
        {
            Instance = this;
            animator = GetComponent<Animator>();
            health = MaxHealth;
        }

        void Update()
        {
            // gameManager is assigned from outside; until it is set, or while play is paused, the
            // buttons are left unchanged.
            if (!gameManager || !gameManager.CanGamePlayResume)
            {
                return;
            }
            GameObject prey = Nearest(EdibleTags);
            GameObject car = Nearest(CarTags);
            gameManager.EatButton.SetActive(prey);
            gameManager.CrashButton.SetActive(car);
            // SetActive takes each object's implicit bool conversion, so a button shows only while
            // something fitting is in reach.
            gameManager.ThrowButton.SetActive(prey || car);
            // The tutorial's eat prompt: the first prey in reach at step 4 slows time until Eat.
            if (prey && StaticVariables.Instance.IsHelpAvailable && StaticVariables.HelpCount == 4)
            {
                StaticVariables.HelpCount = 5;
                HelpManager.Instance.SetHelpArrowAndText(5);
                Time.timeScale = 0.1f;
            }
        }

        /// <summary>
        /// Gathers every active object carrying any of the tags, keeps those within Reach, and
        /// returns the closest, or null when there is none; with Reach 20, objects at 25 and 12
        /// units give the one at 12.
        /// </summary>
        GameObject Nearest(params string[] tags)
        {
            return tags.SelectMany(GameObject.FindGameObjectsWithTag)
                .Where(o => Vector3.Distance(o.transform.position, transform.position) <= Reach)
                .OrderBy(o => Vector3.Distance(o.transform.position, transform.position))
                .FirstOrDefault();
        }

        public void Eat()
        {
            GameObject prey = Nearest(EdibleTags);
            if (prey)
            {
                DinoEating = true;
                TakeDown("Eat", prey);
            }
        }

        public void Crush()
        {
            GameObject car = Nearest(CarTags);
            if (car)
            {
                DinoCrashing = true;
                TakeDown("Crush", car);
            }
        }

        public void ThrowObject()
        {
            GameObject target = Nearest(EdibleTags.Concat(CarTags).ToArray());
            if (target)
            {
                DinoThrowing = true;
                // The target is first placed at the crash point and then moved ThrowDistance, 40
                // units by default, along the dino's facing before TakeDown hides it.
                target.transform.position = _ObjectCrash.transform.position;
                target.transform.position += transform.forward * ThrowDistance;
                TakeDown("Throw", target);
            }
        }

        void TakeDown(string trigger, GameObject target)
        {
            animator.SetTrigger(trigger);
            gameManager.handyCam.SetRandomAngels();
            // Deactivating the target drops it from later Nearest searches; any tag other than
            // Human or Army counts as Vehicles.
            target.SetActive(false);
            TargetManager.Instance.DeathObject(target.CompareTag("Human") ? LevelManager.TargetTypes.Humans
                : target.CompareTag("Army") ? LevelManager.TargetTypes.Armys : LevelManager.TargetTypes.Vehicles);
            // The action flags and the camera angle change last ActionTime seconds, after which
            // EndAction clears them.
            Invoke("EndAction", ActionTime);
        }

        void EndAction()
        {
            DinoEating = DinoCrashing = DinoThrowing = false;
            gameManager.handyCam.ResetRandomAngels();
        }

        /// <summary>
        /// At zero health the dino dies: one revive offer when online, else the level fails.
        /// </summary>
        public void TakeDamage(float damage)
        {
            // Ignored once dead or while play cannot resume, so the death branch below runs once
            // per life.
            if (dead || !gameManager.CanGamePlayResume)
            {
                return;
            }
            health -= damage;
            gameManager.HealthBar.fillAmount = health / MaxHealth;
            if (health > 0)
            {
                return;
            }
            dead = true;
            LevelTimeManager.Instance.StartTimer = false;
            // The revive offer needs internet and is given only while ResumeShowdOnce is unset;
            // setting it here sends later deaths straight to level fail for as long as it stays
            // set.
            if (PluginManager.Instance.isInternetAvailable && !StaticVariables.Instance.ResumeShowdOnce)
            {
                StaticVariables.Instance.ResumeShowdOnce = true;
                gameManager.ShowResumePage();
            }
            else
            {
                gameManager.ShowLevelFail();
            }
        }

        public void ResumePlayerDino()
        {
            health = MaxHealth;
            dead = false;
            gameManager.HealthBar.fillAmount = 1;
        }
    }
}
