// Stand-in for the Unity engine: audio, animation, particles, camera, plain physics, UI, ads and
// analytics. Nothing is simulated, rendered or heard: each part holds its state and logs what a
// player would see or hear.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1, volume = 1;
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip sound, float volumeScale = 1) => Debug.Log($"{name} plays {sound?.name}");

        public void Play()
        {
            isPlaying = true;
            Debug.Log($"{name} plays {clip?.name}");
        }

        public void Stop()
        {
            if (isPlaying) Debug.Log($"{name} stops");
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> flags = new Dictionary<string, bool>();

        public bool GetBool(string flag) => flags.TryGetValue(flag, out var value) && value;

        public void SetBool(string flag, bool value)
        {
            if (GetBool(flag) != value) Debug.Log($"{name}: {flag} {value}");
            flags[flag] = value;
        }

        public void SetTrigger(string trigger) => Debug.Log($"{name}: trigger {trigger}");
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (!isPlaying) Debug.Log($"{name} particles on");
            isPlaying = true;
        }

        public void Stop()
        {
            if (isPlaying) Debug.Log($"{name} particles off");
            isPlaying = false;
        }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera>();

        /// <summary>Pixels on the 1080 x 1920 screen to 0..1.</summary>
        public Vector3 ScreenToViewportPoint(Vector3 point) => new Vector3(point.x / 1080, point.y / 1920, point.z);
    }

    public enum ForceMode { Force, Impulse }

    /// <summary>A body of mass 1: forces change its velocity, and nothing moves by itself.</summary>
    public class Rigidbody : Component
    {
        public bool useGravity = true, isKinematic;
        public Vector3 velocity, angularVelocity;

        static Vector3 Change(Vector3 force, ForceMode mode) =>
            mode == ForceMode.Impulse ? force : force * Engine.step;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        /// <summary>
        /// The position is ignored, so no spin results; Unity also applies torque when the point is
        /// off the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(torque, mode);

        /// <summary>Pushes away from the centre, less with distance, and not at all past the radius.</summary>
        public void AddExplosionForce(float force, Vector3 center, float radius, float upwardsModifier = 0)
        {
            Vector3 away = transform.position - center;
            if (away.magnitude > radius) return;
            // The upwardsModifier is ignored here, while Unity lifts the point the push comes from
            // by it.
            velocity += away.normalized * (force * (1 - away.magnitude / radius));
        }
    }

    public class Collider : Component { }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public Transform transform;

        public Collision(Transform other, Vector3 relativeVelocity)
        {
            transform = other;
            this.relativeVelocity = relativeVelocity;
        }
    }

    public class HingeJoint : Component
    {
        public Rigidbody connectedBody;
        public bool useSpring;
    }

    public static class Physics
    {
        /// <summary>
        /// Only each collider's position is tested against the radius, while Unity tests the
        /// collider's whole shape.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Object.FindObjectsOfType<Collider>().Where(c => (c.transform.position - position).magnitude <= radius).ToArray();
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        Color shade = new Color(1, 1, 1, 1);

        public Color color
        {
            get => shade;
            set
            {
                if (!shade.Equals(value)) Debug.Log($"{name} color {value}");
                shade = value;
            }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>The stand-in's own switch: whether an ad is ready.</summary>
        public static bool ready = true;

        public static bool IsReady() => ready;
        public static void Show(string placementId) => Debug.Log("ad " + placementId);
    }
}

namespace UnityEngine.Analytics.Experimental
{
    public enum ScreenName { MainMenu }

    public static class AnalyticsEvent
    {
        static void Send(string name, object value) => Debug.Log($"analytics {name} {value}");
        public static void LevelStart(string levelName) => Send("LevelStart", levelName);
        public static void LevelComplete(string levelName) => Send("LevelComplete", levelName);
        public static void LevelFail(string levelName) => Send("LevelFail", levelName);
        public static void ScreenVisit(ScreenName screen) => Send("ScreenVisit", screen);
        public static void AdOffer(bool rewarded) => Send("AdOffer", rewarded);
        public static void AdStart(bool rewarded) => Send("AdStart", rewarded);
    }
}
