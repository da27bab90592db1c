// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.SocialPlatforms): not Unity, only the members that src/ calls, enough for its
// scripts to run. Engine is the host's side: it runs frames on a simulated clock and hands a
// level that Application.LoadLevel asks for to the host, which builds that scene.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Builds the scene of the level's name; set by the host.
        /// </summary>
        public static Action<string> SceneLoader;
        internal static string pendingLevel;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Action> nextFrame = new List<Action>();

        /// <summary>
        /// Ends the scene, its coroutines and what waits for the next frame, and sets the clock to 0.
        /// </summary>
        public static void Reset()
        {
            EndScene();
            nextFrame.Clear();
            pendingLevel = null;
            Input.pressed = null;
            Time.time = 0;
        }

        /// <summary>
        /// Holds the key down for the next frame.
        /// </summary>
        public static void Press(KeyCode key)
        {
            Input.pressed = key;
        }

        public static void NextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        internal static void Add(MonoBehaviour behaviour)
        {
            behaviour.started = false;
            behaviours.Add(behaviour);
        }

        /// <summary>
        /// One frame: what waits for it, Start of the behaviours that are newly enabled, every
        /// Update, the coroutines that may go on, then a level that was asked for.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 30)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Action[] waiting = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action action in waiting)
            {
                action();
            }
            // Only Start and Update are called, by name through reflection; Awake, OnEnable,
            // LateUpdate and Unity's other messages never run here, unlike Unity.
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.Runs && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.Runs)
                {
                    behaviour.Call("Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && coroutine.resumeAt <= Time.time)
                {
                    coroutine.Step();
                }
            }
            Input.pressed = null;
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                EndScene();
                Application.loadedLevelName = level;
                SceneLoader?.Invoke(level);
            }
        }

        static void EndScene()
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                behaviour.ended = true;
            }
            behaviours.Clear();
            coroutines.Clear();
        }
    }

    public class Object
    {
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject();
            copy.SetActive(original.activeSelf);
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components)
            {
                // Each component is copied field by field, so the copy still refers to the
                // original's objects, whereas Unity points references within the copied hierarchy
                // at the copies.
                copy.Attach((Component)component.MemberwiseClone());
            }
            foreach (Transform child in original.transform.children)
            {
                Instantiate(child.gameObject, copy.transform);
            }
            copy.transform.parent = parent;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject()
        {
            transform = new Transform();
            transform.gameObject = this;
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// This object's component first, then its children's, depth first.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            // Inactive objects are searched too, unlike Unity's default, which skips components on
            // inactive objects.
            return GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform mParent;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return mParent; }
            set
            {
                mParent?.children.Remove(this);
                mParent = value;
                mParent?.children.Add(this);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started, ended;

        internal bool Runs
        {
            // Only the object's own flag counts: an inactive parent does not stop it, unlike
            // Unity.
            get { return enabled && gameObject.activeSelf && !ended; }
        }

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
        }

        /// <summary>
        /// Runs the routine up to its first yield; the frames go on with it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>
        /// Stops only what was started by name, and nothing here is: as in Unity, a routine
        /// started from its IEnumerator goes on.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float resumeAt;

        internal void Step()
        {
            if (!routine.MoveNext())
            {
                Engine.coroutines.Remove(this);
                return;
            }
            // Any other yielded value resumes on the next frame; Unity would wait for a yielded
            // Coroutine to finish.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeAt = wait == null ? 0 : Time.time + wait.seconds;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Contacts nothing: it is done at once, with a blank texture.
    /// </summary>
    public class WWW
    {
        public WWW(string url)
        {
        }

        public Texture2D texture { get; } = new Texture2D(1, 1);
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The texture, rect and pivot are ignored, unlike Unity, which builds the sprite from
            // them.
            return new Sprite();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Resources/&lt;path&gt;.txt beside the program, or null.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static KeyCode? pressed;

        public static bool GetKey(KeyCode key)
        {
            return pressed == key;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            // True in the frame the key is pressed, the same as GetKey; Unity gives true only in
            // the frame the key is released.
            return pressed == key;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string loadedLevelName { get; internal set; }

        public static RuntimePlatform platform
        {
            // A fixed value, so checks for Android take their other branch; Unity reports the
            // platform it runs on.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>
        /// The scene ends at the end of this frame and the host builds the level.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Engine.pendingLevel = name;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    /// <summary>
    /// Held in memory.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly ConcurrentDictionary<string, int> values = new ConcurrentDictionary<string, int>();

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("[log] " + message);
        }
    }

    public static class Random
    {
        public static int Range(int minInclusive, int maxExclusive)
        {
            return System.Random.Shared.Next(minInclusive, maxExclusive);
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className)
        {
            throw new PlatformNotSupportedException("not Android");
        }

        public T CallStatic<T>(string methodName)
        {
            throw new PlatformNotSupportedException("not Android");
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }

        public static Color green
        {
            get { return new Color(0, 1, 0, 1); }
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>
    /// The active platform; Activate of a platform sets it.
    /// </summary>
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public interface ILocalUser
    {
        string userName { get; }

        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
    }
}
