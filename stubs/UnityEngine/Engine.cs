// Stand-in for the game engine (Unity): the objects, scripts and coroutines that the game's scripts use,
// and the frame loop that the engine itself would run. There is no renderer: what a person would see
// change is printed as one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine {

    public static class Engine {
        public static List<GameObject> objects = new List<GameObject>();
        public static string scene;
        // the host builds the objects of the scene of this name
        public static Action<string> build;
        internal static List<Coroutine> running = new List<Coroutine>();
        internal static List<AsyncOperation> loading = new List<AsyncOperation>();
        internal static int frames;
        static Dictionary<string, string> shown = new Dictionary<string, string>();
        static bool building;

        public static GameObject find(string name) {
            return objects.Find(o => o.name == name);
        }

        // prints what a person would see, when it differs from before
        internal static void show(string key, string value) {
            if (shown.TryGetValue(key, out string old) && old == value) return;
            shown[key] = value;
            if (!building) Console.WriteLine(key + ": " + value);
        }

        internal static void load(string name) {
            objects.RemoveAll(o => !o.kept);
            running.RemoveAll(c => !c.owner.gameObject.kept);
            shown.Clear();
            scene = name;
            Console.WriteLine("scene: " + name);
            building = true;
            build(name);
            building = false;
        }

        // runs the frames for this many seconds of real time
        public static void wait(float seconds) {
            Stopwatch clock = Stopwatch.StartNew();
            double last = 0;
            for (float end = Time.time + seconds; Time.time < end;) {
                Thread.Sleep(16);
                double now = clock.Elapsed.TotalSeconds;
                Time.deltaTime = (float)(now - last);
                Time.time += Time.deltaTime;
                last = now;
                frame();
            }
        }

        static void frame() {
            frames++;
            GameObject[] scene_objects = objects.ToArray();
            foreach (MonoBehaviour script in scripts(scene_objects).Where(s => !s.started).ToArray()) {
                script.started = true;
                call(script, "Start");
            }
            foreach (MonoBehaviour script in scripts(scene_objects).Where(s => s.started)) call(script, "Update");
            // Coroutines here keep running while their object is inactive, unlike Unity, which
            // stops them when the object is deactivated.
            foreach (Coroutine routine in running.ToArray())
                if (objects.Contains(routine.owner.gameObject)) routine.step();
            running.RemoveAll(c => c.done);
            foreach (AsyncOperation operation in loading.ToArray()) operation.step();
            loading.RemoveAll(a => a.isDone);
        }

        static IEnumerable<MonoBehaviour> scripts(GameObject[] scene_objects) {
            return scene_objects.Where(o => o.activeSelf && objects.Contains(o)).SelectMany(o => o.components.OfType<MonoBehaviour>());
        }

        // an object with this tag enters the target's trigger
        public static void touch(GameObject target, string tag) {
            Collider2D other = new GameObject(tag) { tag = tag }.AddComponent<Collider2D>();
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>()) call(script, "OnTriggerEnter2D", other);
        }

        internal static object call(object target, string method, params object[] args) {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return info?.Invoke(target, args);
        }
    }

    public class Object {
        internal bool kept;

        public static void DontDestroyOnLoad(Object target) {
            target.kept = true;
        }
    }

    public class GameObject : Object {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            // Awake is never called in this stub, unlike Unity, which calls it as the component is
            // added.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() {
            return components.OfType<T>().ToArray();
        }

        public void SetActive(bool value) {
            activeSelf = value;
            Engine.show(name, value ? "shown" : "hidden");
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        internal void show(string what, string value) {
            Engine.show(gameObject.name + "." + what, value);
        }
    }

    public class Transform : Component {
        public Vector3 position;
    }

    public class MonoBehaviour : Component {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            Coroutine coroutine = new Coroutine { owner = this, body = routine };
            Engine.running.Add(coroutine);
            coroutine.step();
            return coroutine;
        }

        // finds the method by name, as the engine does
        public Coroutine StartCoroutine(string methodName) {
            return StartCoroutine((IEnumerator)Engine.call(this, methodName));
        }
    }

    public class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal bool done;
        object waiting;
        float until;
        int stepped = -1;

        internal void step() {
            if (stepped == Engine.frames || !ready()) return;
            stepped = Engine.frames;
            if (!body.MoveNext()) {
                done = true;
                return;
            }
            waiting = body.Current;
            if (waiting is WaitForSeconds wait) until = Time.time + wait.seconds;
        }

        bool ready() {
            if (waiting is WaitForSeconds) return Time.time >= until;
            if (waiting is Coroutine coroutine) return coroutine.done;
            if (waiting is WWW www) return www.isDone;
            if (waiting is AsyncOperation operation) return operation.isDone;
            return true;
        }
    }

    public class WaitForSeconds {
        internal float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame {
    }

    public class AsyncOperation {
        internal string scene;
        public float progress;
        public bool allowSceneActivation = true;
        public bool isDone;

        // climbs over a few frames to 0.9, then loads once allowed
        internal void step() {
            // Progress rises 0.3 a frame, to 0.3, 0.6 and then 0.9, when the scene loads if
            // allowed; in Unity it follows the real loading and stops at 0.9 until activation is
            // allowed.
            progress = Math.Min(0.9f, progress + 0.3f);
            if (progress < 0.9f || !allowSceneActivation) return;
            progress = 1;
            isDone = true;
            Engine.load(scene);
        }
    }

    public static class Application {
        public static AsyncOperation LoadLevelAsync(string name) {
            AsyncOperation operation = new AsyncOperation { scene = name };
            Engine.loading.Add(operation);
            return operation;
        }

        public static void OpenURL(string url) {
            // Only prints the URL, where Unity opens it in the browser.
            Console.WriteLine("open: " + url);
        }
    }

    public static class Time {
        public static float time;
        public static float deltaTime;
    }

    public static class Screen {
        /// <summary>
        /// Fixed here; Unity reports the real screen size.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine("log: " + message);
        }
    }

    public static class Mathf {
        public static float Sign(float f) {
            return f >= 0 ? 1 : -1;
        }

        public static float Floor(float f) {
            return (float)Math.Floor(f);
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public override string ToString() {
            // Prints only x and y, unlike Unity's, which also prints z.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", x, y);
        }
    }

    public struct Color {
        public float a;
    }

    // blank named placeholder for the art
    public class Sprite {
        public string name;

        public Sprite(string name) {
            this.name = name;
        }
    }

    public class Texture {
    }

    public class Texture2D : Texture {
        public byte[] bytes;

        public override string ToString() {
            return (bytes?.Length ?? 0) + " bytes";
        }
    }

    public class Material {
        public Texture mainTexture;
    }

    public class Renderer : Component {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
    }

    public class Collider2D : Component {
    }
}
