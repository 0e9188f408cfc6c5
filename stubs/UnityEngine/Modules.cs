// Stand-in for the Unity engine: physics (sphere colliders for raycasts), audio, animation, GUI, WWW,
// NavMesh, and the purchasing, analytics, ads and social namespaces, plain and only as the game calls them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public static class Physics
    {
        /// <summary>Nearest sphere collider along the ray; a ray that starts inside a sphere does not hit it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (SphereCollider s in Engine.AllComponents().OfType<SphereCollider>().Where(s => s.enabled && s.gameObject.activeInHierarchy))
            {
                Vector3 toCenter = s.transform.TransformPoint(s.center) - origin;
                // The radius is used unscaled, unlike Unity, which scales it by the transform.
                // Only sphere colliders are tested, and no layer mask is taken.
                float c = toCenter.sqrMagnitude - s.radius * s.radius;
                float b = Vector3.Dot(toCenter, d);
                float disc = b * b - c;
                if (c <= 0 || disc < 0)
                {
                    continue;
                }
                float t = b - (float)Math.Sqrt(disc);
                if (t >= 0 && t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = s, point = origin + d * t, distance = t };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    /// <summary>Values are kept; nothing is simulated.</summary>
    public class Rigidbody : Component
    {
        public bool useGravity;
        public bool isKinematic = true;
        public Vector3 velocity;

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            // The force goes straight into velocity, unlike Unity. Mass, mode, position and time
            // step are ignored, and no torque results.
            velocity += force;
        }
    }

    /// <summary>Values are kept; nothing is simulated. The wheel's pose is where it stands.</summary>
    public class WheelCollider : Collider
    {
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation;
        }
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public float stateLength = 1f;
        public string lastTrigger = "";

        public void SetTrigger(string triggerName)
        {
            lastTrigger = triggerName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // The layer index is ignored, and the length is whatever stateLength holds. SetTrigger
            // only records the latest name.
            return new AnimatorStateInfo { length = stateLength };
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class Camera : Behaviour
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    /// <summary>Plays for its clip's length (for ever when looping) in unscaled time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        [NonSerialized] float startedAt = -1;

        public bool isPlaying { get { return startedAt >= 0 && clip && (loop || Time.unscaledTime - startedAt < clip.length); } }

        public void Play()
        {
            startedAt = Time.unscaledTime;
            if (!Engine.audioSources.Contains(this))
            {
                Engine.audioSources.Add(this);
            }
        }

        public void Stop()
        {
            startedAt = -1;
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style)
        {
            // Only the text is recorded; position and style are ignored and nothing is drawn.
            Engine.labels.Add(text);
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    /// <summary>A real HTTP GET through the proxy that http_proxy names; with none set there is no network.</summary>
    public class WWW
    {
        public string text { get; private set; } = "";
        public string error { get; private set; }
        public bool isDone { get { return true; } }

        /// <summary>
        /// The request runs to completion inside the constructor and blocks for up to five seconds,
        /// so isDone is always true; Unity's WWW downloads in the background.
        /// </summary>
        public WWW(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            if (string.IsNullOrEmpty(proxy))
            {
                error = "no network";
                return;
            }
            try
            {
                using (HttpClient client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(proxy), UseProxy = true }) { Timeout = TimeSpan.FromSeconds(5) })
                using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    error = response.IsSuccessStatusCode ? null : response.StatusCode.ToString();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    /// <summary>Flat walkable ground everywhere: the nearest point is the point itself.</summary>
    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    /// <summary>Moves straight toward its destination on the ground plane at its speed, halting at stoppingDistance.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public float radius = 0.5f;
        [NonSerialized] Vector3 destination;
        [NonSerialized] bool hasDestination;

        public bool isOnNavMesh { get { return true; } }

        public float remainingDistance
        {
            get
            {
                Vector3 d = destination - transform.position;
                return hasDestination ? new Vector3(d.x, 0, d.z).magnitude : 0f;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        void Update()
        {
            float gap = remainingDistance;
            if (gap <= stoppingDistance)
            {
                return;
            }
            Vector3 d = destination - transform.position;
            Vector3 flat = new Vector3(d.x, 0, d.z) / gap;
            transform.position += flat * Mathf.Min(speed * Time.deltaTime, gap - stoppingDistance);
            transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public decimal localizedPrice;
        public string isoCurrencyCode = "USD";
        public string localizedPriceString = "";
    }

    public class Product
    {
        public ProductDefinition definition = new ProductDefinition();
        public ProductMetadata metadata = new ProductMetadata();
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>Prints each event.</summary>
    public static class Analytics
    {
        public static void CustomEvent(string customEventName)
        {
            Engine.Print("analytics: " + customEventName);
        }

        public static void Transaction(string productId, decimal amount, string currency)
        {
            Engine.Print("analytics: transaction " + productId + " " + amount + " " + currency);
        }
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>The namespace the game imports; the ad stand-ins in stubs/Plugins do the work.</summary>
    public static class Advertisement
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>The namespace the game imports; the sign-in stand-ins in stubs/Plugins do the work.</summary>
    public static class Social
    {
    }
}
