// Stand-in for the Unity engine (not Unity's code): time, input, logging, attributes, and the
// engine's components that the game's scripts use: renderers, 2D triggers and bodies, camera,
// animator, audio, particles, canvas group and scriptable objects. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Host.DeltaTime;
        // Simulated time, never the wall clock, so that runs repeat.
        public static float realtimeSinceStartup => Host.time;
    }

    // The four gamepads: the host sets each input by name ("A-1", "Horizontal-Left-3", ...).
    public static class Input
    {
        public static float GetAxis(string axisName) => Host.inputs.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print(message?.ToString() ?? "Null");
    }

    // The editor's scene view is a renderer: it draws nothing here.
    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.All)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    // A blank placeholder with a name and a size in world units.
    public sealed class Sprite : Object
    {
        internal Vector2 size;
        public static Sprite Create(string name, Vector2 size) => new Sprite { name = name, size = size };
    }

    public class Renderer : Component
    {
        internal bool isEnabled = true;
        public bool enabled { get => isEnabled; set => isEnabled = value; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        // A size in the object's own units, scaled by its object and centred on it.
        internal static Bounds ScaledBounds(Transform t, Vector2 size)
        {
            Vector3 s = t.lossyScale;
            return new Bounds(t.position, new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0));
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;

        public override Bounds bounds => ScaledBounds(transform, sprite == null ? Vector2.zero : sprite.size);
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal abstract Vector2 Size { get; }

        public Bounds bounds => Renderer.ScaledBounds(transform, Size);
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Size => new Vector2(radius * 2, radius * 2);
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;

        // A continuous force over one physics step, on a mass of 1.
        public void AddForce(Vector2 force) => velocity += force * Host.DeltaTime;
    }

    static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        // Moves the bodies by their velocity, then starts and ends the trigger contacts.
        internal static void Step()
        {
            List<GameObject> live = Host.Live().Where(g => g.activeInHierarchy).ToList();
            foreach (GameObject go in live)
                if (go.GetComponent<Rigidbody2D>() is Rigidbody2D body && body.velocity != Vector2.zero)
                    go.transform.position += (Vector3)(body.velocity * Host.DeltaTime);

            List<Collider2D> colliders = live.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.isEnabled).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(a.bounds, b.bounds)) continue;
                    now.Add((a, b));
                    if (!contacts.Contains((a, b))) entered.Add((a, b));
                }
            List<(Collider2D, Collider2D)> exited = contacts.Where(p => !now.Contains(p)).ToList();
            contacts = now;
            foreach (var (a, b) in exited) { Tell(a, b, "OnTriggerExit2D"); Tell(b, a, "OnTriggerExit2D"); }
            foreach (var (a, b) in entered) { Tell(a, b, "OnTriggerEnter2D"); Tell(b, a, "OnTriggerEnter2D"); }
        }

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

        // The behaviours of one collider's object hear of the other collider.
        static void Tell(Collider2D to, Collider2D other, string message)
        {
            foreach (Component c in to.gameObject.components.ToList())
                if (c is MonoBehaviour && c.awoken && !c.destroyed) Host.Send(c, message, other);
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;

        static Camera found;

        // The enabled camera tagged MainCamera, looked up again only when the last one is gone.
        public static Camera main
        {
            get
            {
                if (found == null || !found.isEnabled || !found.gameObject.activeInHierarchy)
                    found = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.isEnabled && c.tag == "MainCamera");
                return found;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
    }

    // Keeps its parameters; no clips play.
    public sealed class Animator : Behaviour
    {
        internal Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public float speed = 1;
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
    }

    public sealed class Animation : Behaviour { }

    // A silent placeholder of a given length.
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    // Plays nothing; it is playing for its clip's length of simulated time.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        float playEnd = -1;
        public bool isPlaying => clip != null && Host.time < playEnd;
        public void Play() => playEnd = Host.time + (clip == null ? 0 : clip.length);
        public void Stop() => playEnd = -1;
    }

    public sealed class ParticleSystem : Component
    {
        bool emitting = true;
        Color color = Color.white;

        public EmissionModule emission => new EmissionModule { system = this };
        public MainModule main => new MainModule { system = this };

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get => system.color; set => system.color = value; }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T instance = (T)Activator.CreateInstance(typeof(T), true);
            Serializer.FillDefaults(instance);
            return instance;
        }
    }
}
