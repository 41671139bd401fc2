// Stand-in for the Unity engine, which is not rebuilt here: only the members that src/ calls, and
// Engine.Frame, the frame that the example runs. Nothing is drawn, played or simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// In this stub DontDestroyOnLoad keeps only the object passed to it, and that object's
    /// children are dropped with the scene. Unity keeps a root object together with its whole
    /// hierarchy.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>
        /// Keeps the object, or the object of a component, when another scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }
    }

    public class Material : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here, and FindWithTag gives null for a tag that nobody
        /// set. Unity throws for tags that are not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public readonly Transform transform;
        internal bool kept;
        private bool active = true;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// SetActive only flips the flag in this stub. Unity also calls OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Calls the named method, private ones too, on each MonoBehaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                Engine.Call(behaviour, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Quaternion rotation;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }

        public void Rotate(Vector3 eulers)
        {
            Vector3 angles = rotation.eulerAngles;
            rotation.eulerAngles = new Vector3(angles.x + eulers.x, angles.y + eulers.y, angles.z + eulers.z);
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
        internal bool started;

        /// <summary>
        /// Runs the routine to its first yield now; Engine.Frame resumes it when its wait is over.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // This stub returns no Coroutine handle, and it never checks whether a routine's owner
            // is inactive. Unity returns a Coroutine and stops an object's coroutines when the
            // object is deactivated.
            Engine.Resume(new Engine.Routine { owner = this, steps = routine });
        }
    }

    public class Collider : Component { }

    public class Renderer : Component
    {
        /// <summary>
        /// Unity's materials getter returns copies instantiated for the renderer. This stub returns
        /// the same array and the same Material objects.
        /// </summary>
        public Material[] materials = new Material[0];
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Pause()
        {
            isPlaying = false;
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

    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum KeyCode { Escape }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        internal static double now;

        public static float time { get { return (float)now; } }
        public static float deltaTime { get { return Engine.step * timeScale; } }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

        public static bool GetKeyUp(KeyCode key)
        {
            return released.Contains(key);
        }

        /// <summary>
        /// The key reads as released during the next frame.
        /// </summary>
        public static void ReleaseKey(KeyCode key)
        {
            released.Add(key);
        }

        internal static void EndFrame()
        {
            released.Clear();
        }
    }

    /// <summary>
    /// Keys are kept in a text file, one "key=value" a line, written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string path;
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        static PlayerPrefs()
        {
            UseFile("PlayerPrefs.txt");
        }

        public static void UseFile(string file)
        {
            path = file;
            values.Clear();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int cut = line.IndexOf('=');
                    values[line.Substring(0, cut)] = line.Substring(cut + 1);
                }
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return values.ContainsKey(key) && int.TryParse(values[key], out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value.ToString();
        }

        public static string GetString(string key, string defaultValue)
        {
            return values.ContainsKey(key) ? values[key] : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void Save()
        {
            // Values reach the file only when Save is called. Unity also writes them when the
            // application quits.
            File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    /// <summary>
    /// The engine's frame, which the example calls once a frame with a fixed step.
    /// </summary>
    public static class Engine
    {
        public const float step = 1f / 30f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double until;
        }

        /// <summary>
        /// Start on behaviours not yet started, then Update on each, then the coroutines whose
        /// wait is over, then a pending scene load. Update runs while timeScale is 0.
        /// </summary>
        public static void Frame()
        {
            Time.now += Time.deltaTime;
            StartAll();
            foreach (MonoBehaviour behaviour in Running())
            {
                Call(behaviour, "Update");
            }
            foreach (Routine routine in routines.Where(r => Time.now >= r.until).ToList())
            {
                Resume(routine);
            }
            Input.EndFrame();
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>
        /// Drops every object that DontDestroyOnLoad did not keep, with its coroutines.
        /// </summary>
        internal static void DropScene()
        {
            objects.RemoveAll(g => !g.kept);
            routines.RemoveAll(r => !r.owner.gameObject.kept);
        }

        internal static void StartAll()
        {
            foreach (MonoBehaviour behaviour in Running().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }

        internal static void Call(MonoBehaviour behaviour, string method, params object[] args)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (routine.steps.MoveNext())
            {
                WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
                routine.until = Time.now + (wait == null ? 0 : wait.seconds);
                routines.Add(routine);
            }
        }

        private static List<MonoBehaviour> Running()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// What builds each scene, by name; the program that runs the game fills it.
        /// </summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static Scene active;
        private static string pending;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        public static void LoadSceneAsync(string sceneName)
        {
            // Returns nothing in this stub, unlike Unity's, which returns an AsyncOperation. Both
            // load calls here only mark the scene as pending.
            pending = sceneName;
        }

        /// <summary>
        /// Builds the pending scene in place of the current one and starts it, so that it has
        /// started before the player's next input, as in Unity.
        /// </summary>
        internal static void LoadPending()
        {
            if (pending != null)
            {
                Engine.DropScene();
                active.name = pending;
                pending = null;
                scenes[active.name]();
                Engine.StartAll();
            }
        }
    }
}
