// Stand-in for the Unity engine, not the real thing: the values, components and services that the
// game's scripts call. Components keep their state so that a run can be read; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { }
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    /// <summary>Keeps Euler angles; turns vectors about z only, as a 2D game does.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double a = q.eulerAngles.z * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(a) - v.y * Math.Sin(a)), (float)(v.x * Math.Sin(a) + v.y * Math.Cos(a)), v.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public override string ToString() => $"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})";
    }

    public struct Color32 { public byte r, g, b, a; }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;
        /// <summary>
        /// This never returns max, since NextDouble stays below 1, whereas Unity's float Range can
        /// also return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
        {
            float h = Range(hueMin, hueMax) % 1 * 6, s = Range(saturationMin, saturationMax), v = Range(valueMin, valueMax);
            int i = (int)h;
            float f = h - i;
            float[] c = { v, v * (1 - s * f), v * (1 - s), v * (1 - s), v * (1 - s * (1 - f)), v };
            return new Color(c[i], c[(i + 4) % 6], c[(i + 2) % 6]);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    public enum KeyCode { None, P }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public TouchPhase phase; }

    /// <summary>The start sets what is pressed for the next frame; it is cleared after that frame.</summary>
    public static class Input
    {
        public static bool mouseButton0Down, touchBegan;
        public static KeyCode keyDown;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseButton0Down;
        public static int touchCount => touchBegan ? 1 : 0;
        /// <summary>
        /// This ignores the index and always reports a touch that has just begun, unlike Unity,
        /// which gives that touch's real phase.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { phase = TouchPhase.Began };
        public static bool GetKeyDown(KeyCode key) => key == keyDown;
        internal static void Clear() { mouseButton0Down = touchBegan = false; keyDown = KeyCode.None; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        static string dataPath = Path.GetFullPath("saves");
        /// <summary>
        /// This only sets Engine.Quit and the process goes on, whereas a Unity build closes.
        /// </summary>
        public static void Quit() => Engine.Quit = true;

        /// <summary>
        /// This creates the folder on each read and can be set, unlike Unity's read-only
        /// persistentDataPath.
        /// </summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set => dataPath = value;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// This serializes public fields and public properties through System.Text.Json, whereas
        /// Unity's JsonUtility takes public and [SerializeField] fields and no properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class ScriptableObject : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// This sets isPlaying and never clears it, while Unity's goes false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, string> parameters = new Dictionary<string, string>();
        public void SetFloat(string name, float value) => parameters[name] = value.ToString();
        public void SetTrigger(string name) => parameters[name] = "trigger";
    }

    public class ParticleSystem : Component
    {
        public Color startColor;
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// Only impulses change velocity, and at once; ForceMode2D.Force is ignored, unlike Unity,
        /// which applies it over the physics step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) { if (mode == ForceMode2D.Impulse) velocity += force; }
    }

    /// <summary>A circle of the given radius around its object's position.</summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    /// <summary>Contacts are not detected: the start hands these to OnCollisionEnter2D.</summary>
    public class Collision2D
    {
        public readonly GameObject gameObject;
        public Collision2D(GameObject other) => gameObject = other;
        public Transform transform => gameObject.transform;
        public Collider2D collider => gameObject.GetComponent<Collider2D>();
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>The first active, enabled collider that a circle moved from origin along direction meets; colliders that hold the origin are left out.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance)
        {
            var hit = new RaycastHit2D();
            double length = Math.Sqrt(direction.x * direction.x + direction.y * direction.y), first = double.MaxValue;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled))
            {
                double dx = c.transform.position.x - origin.x, dy = c.transform.position.y - origin.y, reach = radius + c.radius;
                double along = (dx * direction.x + dy * direction.y) / length, side = (dx * direction.y - dy * direction.x) / length;
                // A collider whose circle holds the origin is skipped here, where Unity by default
                // reports it as a hit at distance 0.
                if (dx * dx + dy * dy <= c.radius * c.radius || side * side > reach * reach) continue;
                double enter = along - Math.Sqrt(reach * reach - side * side), leave = 2 * along - enter;
                if (leave < 0 || enter > distance || Math.Max(enter, 0) >= first) continue;
                first = Math.Max(enter, 0);
                hit.collider = c;
            }
            return hit;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The start registers its scenes here, as Unity's build settings list them.</summary>
        public static void Register(int index, Action build) => Engine.scenes[index] = build;

        /// <summary>Takes effect when the next frame begins.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
