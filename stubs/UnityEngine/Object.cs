// A plain stand-in for Unity's engine: objects, components, coroutines and the frame loop, with only
// the members that src/ calls. It is not Unity: there is no renderer, no editor and no asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        public virtual string name { get; set; }

        // Lets `if (GameObject.Find(...))` test for an object.
        public static implicit operator bool(Object o) => (object)o != null;

        // The object and its children are gone by the end of the frame.
        public static void Destroy(GameObject obj) {
            obj.destroyed = true;
            foreach (var child in obj.transform.children) Destroy(child.gameObject);
        }

        public static void DontDestroyOnLoad(GameObject target) {
            target.kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            return Engine.objects.SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool destroyed, kept;

        public GameObject(string name, params Type[] components) {
            this.name = name;
            Engine.objects.Add(this);
            if (!components.Any(typeof(Transform).IsAssignableFrom)) AddComponent(typeof(Transform));
            foreach (var type in components) AddComponent(type);
        }

        // A Transform or RectTransform becomes the object's transform; Awake is sent at once.
        public Component AddComponent(Type type) {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is Transform t) transform = t;
            Engine.Send(component, "Awake");
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Work the engine does for this component in each frame after Update: physics, synced values.
        internal virtual void Step() { }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        // Runs the routine to its first yield at once; the frame loop resumes it.
        public void StartCoroutine(IEnumerator routine) {
            Engine.Resume(new Engine.Routine { owner = this, body = routine });
        }
    }

    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public Transform GetChild(int index) => children[index];

        public void Translate(Vector3 translation) {
            position = position + rotation * translation;
        }
    }

    public class RectTransform : Transform { }

    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application {
        public static void Quit() => Environment.Exit(0);
    }

    public static class Time {
        // The frame's length: 0.02 s unless the start sets another.
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float time { get; internal set; }
    }

    // The frame loop that the start calls: Start, Update, coroutines, then each component's Step.
    public static class Engine {
        internal class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();
        // Set by the start: builds a scene by name. ServerChangeScene sets the next one.
        internal static Action<string> loadScene;
        internal static string nextScene;
        internal static Action sceneLoaded;

        // Calls a message method, private or public, found by its name; a script's exception is logged.
        internal static void Send(Component target, string method, params object[] args) {
            var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try {
                m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            } catch (Exception e) {
                LogException(e);
            }
        }

        // Sends a message to every script on the object.
        internal static void Broadcast(GameObject target, string method, params object[] args) {
            foreach (var script in target.components.OfType<MonoBehaviour>().ToArray()) Send(script, method, args);
        }

        static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message);

        internal static void Resume(Routine r) {
            try {
                if (r.body.MoveNext()) {
                    r.resumeAt = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
                    routines.Add(r);
                }
            } catch (Exception e) {
                LogException(e);
            }
        }

        public static void Frame() {
            Time.time += Time.deltaTime;
            var scripts = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var s in scripts.Where(s => s.enabled && !s.started)) {
                s.started = true;
                Send(s, "Start");
            }
            foreach (var s in scripts.Where(s => s.enabled && s.started && !s.gameObject.destroyed)) Send(s, "Update");
            foreach (var r in routines.ToArray()) {
                if (r.resumeAt > Time.time || r.owner.gameObject.destroyed) continue;
                routines.Remove(r);
                Resume(r);
            }
            foreach (var c in Object.FindObjectsOfType<Component>()) c.Step();
            Input.pressed.Clear();
            string scene = nextScene;
            nextScene = null;
            if (scene != null) foreach (var g in objects) g.destroyed |= !g.kept;
            objects.RemoveAll(g => g.destroyed);
            routines.RemoveAll(r => r.owner.gameObject.destroyed);
            if (scene != null) {
                loadScene?.Invoke(scene);
                sceneLoaded?.Invoke();
            }
        }
    }
}
