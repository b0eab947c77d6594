// Stand-in for the Unity engine's scripting API (UnityEngine), which can't be had here. It holds only
// the members this project calls, each doing its plain work: no renderer, physics or sound runs. The
// host (example/) advances the frames, sets the input and the UI camera, and loads the scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies a GameObject, or a component's GameObject, with its children and components field by
        /// field. References into the original's hierarchy point into the copy.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = source.cloneHierarchy(null, map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            f.SetValue(pair.Value, remap(f.GetValue(pair.Key), map));
                        }
                    }
                }
            }
            return component != null ? (Object)map[component] : copy;
        }

        private static object remap(object value, Dictionary<object, object> map)
        {
            Object[] array = value as Object[];
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < array.Length; ++i)
                {
                    copy.SetValue(remap(array[i], map), i);
                }
                return copy;
            }
            object mapped;
            return value is Object && map.TryGetValue(value, out mapped) ? mapped : value;
        }

        /// <summary>
        /// Removes the object at once and ignores t, unlike Unity, which destroys it after the
        /// current frame's update or after t seconds. Here a destroyed object drops out of the
        /// finds straight away.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.parent = null;
                go.unregister();
            }
            else
            {
                ((Component)obj).gameObject.components.Remove((Component)obj);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return find<T>(true);
        }

        internal static T[] find<T>(bool activeOnly) where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (activeOnly && !go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T)
                {
                    found.Add(go as T);
                }
                foreach (Component c in go.components)
                {
                    if (c is T)
                    {
                        found.Add(c as T);
                    }
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Calls the named method, public or not, with no parameter or with the one value given.
        /// </summary>
        internal static bool call(object target, string method, object value)
        {
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ParameterInfo[] p = m.GetParameters();
                bool fits = p.Length == 0 || (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value)));
                if (m.Name == method && fits)
                {
                    try
                    {
                        m.Invoke(target, p.Length == 0 ? null : new object[] { value });
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                    return true;
                }
            }
            return false;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            all.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Turning an inactive object on calls OnEnable on its behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            // Enabling calls OnEnable only on this object's behaviours, not its children's, and
            // disabling calls nothing. Unity also sends OnEnable to active children, and OnDisable
            // on deactivation.
            bool enabling = value && !activeSelf;
            activeSelf = value;
            if (enabling && activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (c is MonoBehaviour)
                    {
                        call(c, "OnEnable", null);
                    }
                }
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return Array.ConvertAll(components.FindAll(c => c is T).ToArray(), c => (T)(object)c);
        }

        /// <summary>
        /// Includes inactive children, unlike Unity's GetComponentsInChildren, which skips them
        /// unless asked.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>(GetComponents<T>());
            foreach (Transform child in transform.children)
            {
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Calls the method on each MonoBehaviour of this object that has it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && call(c, methodName, value))
                {
                    received = true;
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            return all.Find(go => go.name == name && go.activeInHierarchy);
        }

        internal GameObject cloneHierarchy(Transform parent, Dictionary<object, object> map)
        {
            // The copy keeps the original's name, unlike Unity, which appends "(Clone)".
            GameObject copy = new GameObject(name);
            map[this] = copy;
            copy.layer = layer;
            copy.activeSelf = activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component c in components)
            {
                map[c] = c is Transform ? copy.transform : copy.AddComponent(c.GetType());
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.cloneHierarchy(copy.transform, map);
            }
            return copy;
        }

        internal void unregister()
        {
            all.Remove(this);
            activeSelf = false;
            foreach (Transform child in transform.children)
            {
                child.gameObject.unregister();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// Setting the parent moves this transform from the old parent's children to the new one's.
        /// </summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null)
                {
                    _parent.children.Remove(this);
                }
                _parent = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public Vector3 position
        {
            // Only sums the local positions up the parents, unlike Unity, which also applies the
            // parents' rotation and scale.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform FindChild(string name)
        {
            return children.Find(c => c.gameObject.name == name);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Screen and world coordinates are one here, so the ray starts at the point and looks ahead.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            // Unity projects the point through the camera's view, while this stub ignores the
            // camera.
            return new Ray(position, new Vector3(0f, 0f, 1f));
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0f, 0f); }
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            // Keeps the Euler angles as given, unlike Unity's Quaternion, which stores x, y, z and
            // w.
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Kept in memory for the life of the process.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity's PlayerPrefs write to disk and last between runs.
        /// </summary>
        private static Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }
    }

    /// <summary>
    /// The host advances these each frame.
    /// </summary>
    public static class Time
    {
        public static float realtimeSinceStartup;
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    /// <summary>
    /// Loading a level records it; the host builds the level's scene.
    /// </summary>
    public static class Application
    {
        public static string loadedLevelName;
        public static bool isLoadingLevel;
        public static string persistentDataPath = Directory.GetCurrentDirectory();

        public static void LoadLevel(string name)
        {
            // Unity loads the level after the current frame and changes loadedLevelName then,
            // while this stub sets the name at once.
            loadedLevelName = name;
            isLoadingLevel = true;
        }

        public static void LoadLevelAsync(string name)
        {
            // Unity loads in the background and returns an AsyncOperation, while this stub does
            // the same as LoadLevel and returns nothing.
            LoadLevel(name);
        }
    }

    public static class Screen
    {
        public static bool lockCursor;
        public static bool showCursor = true;
    }

    /// <summary>
    /// Holds what the host sets for the current frame.
    /// </summary>
    public static class Input
    {
        public static List<KeyCode> keysUp = new List<KeyCode>();
        public static List<Touch> touches = new List<Touch>();

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the first active box collider on the mask's layers whose box holds the ray's x and y.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            // Unlike Unity, the ray's direction and the distance are ignored and only BoxColliders
            // count. The first listed box that holds the point wins, not the nearest.
            hitInfo = new RaycastHit();
            foreach (GameObject go in GameObject.all)
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !box.enabled || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                Vector3 center = go.transform.position + box.center;
                if (Math.Abs(ray.origin.x - center.x) <= box.size.x / 2 && Math.Abs(ray.origin.y - center.y) <= box.size.y / 2)
                {
                    hitInfo.collider = box;
                    return true;
                }
            }
            return false;
        }
    }

    public static class LayerMask
    {
        private static string[] layers = { "Default", "NGUI" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layers, layerName);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        /// <summary>
        /// Only a looping source keeps playing; a single clip is over at once.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            Debug.Log("play " + (clip == null ? gameObject.name : clip.name));
            isPlaying = loop;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Debug.Log("play " + (clip == null ? "nothing" : clip.name) + " at " + position);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/PATH beside the running assembly: .xml as a TextAsset, .wav as an AudioClip,
        /// .prefab as an empty GameObject that is not in the scene. Null when there is none.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            if (File.Exists(file + ".xml"))
            {
                return new TextAsset { name = name, text = File.ReadAllText(file + ".xml") };
            }
            if (File.Exists(file + ".wav"))
            {
                return new AudioClip { name = name };
            }
            if (File.Exists(file + ".prefab"))
            {
                GameObject prefab = new GameObject(name);
                GameObject.all.Remove(prefab);
                return prefab;
            }
            return null;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Object.find<T>(false);
        }
    }
}
