// Stand-in for the Unity engine: objects, components, the frame and scenes, in one process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;

        /// <summary>
        /// Only a GameObject can be copied here. Any other original makes source null and throws,
        /// unlike Unity, which also clones a component together with its object.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            copy.components.Clear();
            foreach (Component component in source.components) {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.started = false;
                copy.components.Add(clone);
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        /// <summary>
        /// Only GameObjects can be destroyed here, and a component passed in throws on the cast.
        /// Unity removes just that component.
        /// </summary>
        public static void Destroy(Object obj) {
            ((GameObject)obj).destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target) {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool kept, destroyed, localPlayer;

        public GameObject(string name) : this(name, true) {}

        internal GameObject(string name, bool inScene) {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene) {
                Engine.objects.Add(this);
            }
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name) {
            return Engine.objects.FirstOrDefault(o => o.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return Engine.objects.Where(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        internal bool started;

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component {}

    public class MonoBehaviour : Behaviour {}

    public class Transform : Component {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
    }

    public static class Application {
        public static void LoadLevel(string name) {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }

    // The engine's host: the example registers its scenes here and runs the frames.
    public static class Engine {
        public static List<GameObject> objects = new List<GameObject>();
        public static string scene;
        internal static string requested;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset() {
            objects.Clear();
            scenes.Clear();
            requested = null;
            Input.held.Clear();
            Input.last.Clear();
            Input.mousePosition = new Vector3(0, 0, 0);
            Networking.NetworkServer.active = Networking.NetworkClient.active = false;
            Networking.Match.NetworkMatch.matches.Clear();
        }

        public static void AddScene(string name, Action setUp) {
            scenes[name] = setUp;
        }

        public static GameObject Prefab(string name) {
            return new GameObject(name, false);
        }

        public static void Load(string name) {
            requested = null;
            scene = name;
            objects.RemoveAll(o => !o.kept);
            scenes[name]();
        }

        public static void Frame() {
            Component[] all = objects.SelectMany(o => o.components).ToArray();
            foreach (Component component in all.Where(c => !c.started)) {
                component.started = true;
                Send(component, "Start");
            }
            Send(all, "FixedUpdate");
            // Bodies move only by velocity times 0.02 once a frame, with no gravity, drag or
            // collision response. This differs from Unity's Rigidbody2D, which falls under gravity
            // by default.
            foreach (Rigidbody2D body in all.OfType<Rigidbody2D>()) {
                body.transform.position += (Vector3)(body.velocity * 0.02f);
            }
            Send(all, "Update");
            Send(all, "LateUpdate");
            objects.RemoveAll(o => o.destroyed);
            Input.last = new HashSet<string>(Input.held);
            if (requested != null) {
                Load(requested);
            }
        }

        static void Send(Component[] all, string message) {
            foreach (Component component in all) {
                Send(component, message);
            }
        }

        internal static void Send(Component component, string message) {
            (Type, string) key = (component.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method)) {
                method = messages[key] = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            }
            method?.Invoke(component, null);
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static void LoadScene(string sceneName) {
            Engine.requested = sceneName;
        }
    }
}
