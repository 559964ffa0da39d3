// Stand-in for the Unity engine (UnityEngine), not the engine: a plain host that lets the game's
// scripts run. Objects and components with Unity's lifecycle, messages by method name, frames on
// scaled time, triggers between boxes, scenes that the host builds in code, prefs in memory, and a
// text "screen" in place of the renderer. Engine is the host's side of it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine {
    public class Object {
        static int lastId;
        int id = ++lastId;
        internal bool destroyed;

        public virtual string name { get; set; }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name; }

        // As in Unity, a destroyed object counts as null.
        static bool alive(Object obj) { return !ReferenceEquals(obj, null) && !obj.destroyed; }
        public static implicit operator bool(Object obj) { return alive(obj); }
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!alive(a) && !alive(b)); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return id; }

        public static void Destroy(Object obj) { Engine.doomed.Add(obj); }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj) { Engine.kept.Add(obj as GameObject ?? ((Component)obj).gameObject); }

        public static T Instantiate<T>(T original) where T : Object {
            return Engine.Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            return Engine.Instantiate(original, t => { t.position = position; t.rotation = rotation; });
        }

        internal Object Copy() {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }
    }

    public class GameObject : Object {
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;

        public GameObject(string name = "New Game Object") {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy) Engine.Activate(this, value);
        }

        public T AddComponent<T>() where T : Component {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy) Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() {
            return Tree().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        public void SendMessage(string methodName, object value = null) {
            Engine.Send(new[] { this }, methodName, value, true);
        }

        public void SendMessageUpwards(string methodName, object value = null) {
            Engine.Send(Ancestors(), methodName, value, true);
        }

        public void BroadcastMessage(string methodName, object value = null) {
            Engine.Send(Tree().Where(go => go == this || go.activeInHierarchy), methodName, value, true);
        }

        internal IEnumerable<GameObject> Tree() {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject go in child.gameObject.Tree()) yield return go;
        }

        internal IEnumerable<GameObject> Ancestors() {
            for (Transform t = transform; t != null; t = t.parent) yield return t.gameObject;
        }

        public static GameObject Find(string name) {
            return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>
        /// A tag that was never defined gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return Engine.objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;
        internal virtual bool isEnabled { get { return true; } }

        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
        public void SendMessageUpwards(string methodName, object value = null) { gameObject.SendMessageUpwards(methodName, value); }
        public void BroadcastMessage(string methodName, object value = null) { gameObject.BroadcastMessage(methodName, value); }
    }

    public class Behaviour : Component {
        bool _enabled = true;
        internal override bool isEnabled { get { return _enabled; } }

        public bool enabled {
            get { return _enabled; }
            set {
                if (_enabled == value) return;
                _enabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour {
        public void Invoke(string methodName, float time) {
            Engine.Schedule(this, time, () => Engine.Call(this, methodName), methodName);
        }

        public void CancelInvoke(string methodName) {
            Engine.timers.RemoveAll(timer => ReferenceEquals(timer.owner, this) && timer.method == methodName);
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.Euler(new Vector3());
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        /// <summary>
        /// World position adds only the parents' positions; Unity's also applies each parent's
        /// rotation and scale.
        /// </summary>
        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 eulerAngles {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Transform parent { get { return _parent; } set { SetParent(value); } }

        /// <summary>
        /// Keeps the world position, as Unity does by default.
        /// </summary>
        public void SetParent(Transform newParent) {
            Vector3 world = position;
            if (_parent != null) _parent.children.Remove(this);
            _parent = newParent;
            if (newParent != null) newParent.children.Add(this);
            position = world;
        }

        public Transform FindChild(string name) { return children.FirstOrDefault(child => child.name == name); }

        public void SetAsLastSibling() {
            List<Transform> siblings = parent != null ? parent.children : null;
            if (siblings != null) { siblings.Remove(this); siblings.Add(this); }
            else { Engine.objects.Remove(gameObject); Engine.objects.Add(gameObject); }
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static float Distance(Vector3 a, Vector3 b) {
            Vector3 d = a - b;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
    }

    /// <summary>
    /// Only Euler angles are kept, exactly as given: (30, -90, 0) reads back unchanged, where
    /// Unity's eulerAngles would report the yaw as 270.
    /// </summary>
    public struct Quaternion {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler) {
            return new Quaternion { eulerAngles = euler };
        }
    }

    public class Collider : Behaviour {
        public bool isTrigger;
    }

    public class BoxCollider : Collider {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// The boxes are axis-aligned and ignore the transform's rotation and scale, which Unity's
        /// BoxCollider follows.
        /// </summary>
        internal bool Overlaps(BoxCollider other) {
            Vector3 a = transform.position + center, b = other.transform.position + other.center;
            return MathF.Abs(a.x - b.x) * 2 < size.x + other.size.x
                && MathF.Abs(a.y - b.y) * 2 < size.y + other.size.y
                && MathF.Abs(a.z - b.z) * 2 < size.z + other.size.z;
        }
    }

    /// <summary>
    /// This Rigidbody does nothing: no gravity and no motion, unlike Unity's, which falls under
    /// gravity by default.
    /// </summary>
    public class Rigidbody : Component { }

    public class Animator : Behaviour {
        /// <summary>
        /// The state playing: the host sets the first one, CrossFade changes it.
        /// </summary>
        public string state;

        /// <summary>
        /// Each state's animation events (seconds in, method name), as the scene's clips hold them.
        /// </summary>
        public Dictionary<string, (float time, string method)[]> events = new Dictionary<string, (float, string)[]>();

        void OnEnable() { play(); }

        /// <summary>
        /// transitionDuration is ignored: the state switches at once and its events restart from
        /// zero, where Unity blends over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) {
            state = stateName;
            play();
        }

        void play() {
            Engine.timers.RemoveAll(timer => ReferenceEquals(timer.owner, this));
            if (state != null && events.TryGetValue(state, out (float time, string method)[] clipEvents))
                foreach ((float time, string method) in clipEvents) Engine.Schedule(this, time, () => SendMessage(method));
        }
    }

    public class ParticleSystem : Component {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only raises the flag: nothing is emitted, and isPlaying stays true until Stop,
        /// whereas a Unity system that does not loop stops by itself.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool mute, loop, playOnAwake;
        public float pitch = 1;
        /// <summary>
        /// isPlaying turns false only on Pause, even for a clip that does not loop, whereas in
        /// Unity it turns false when the clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        void Awake() { if (playOnAwake) Play(); }

        public void Play() {
            isPlaying = true;
            Debug.Log(string.Format("AudioSource {0}: plays {1} at pitch {2:0.00}{3}", name, clip ? clip.name : "nothing", pitch, mute ? " (muted)" : ""));
        }

        public void Pause() {
            isPlaying = false;
            Debug.Log("AudioSource " + name + ": paused");
        }
    }

    public static class PlayerPrefs {
        /// <summary>
        /// Only ints are stored, and they are lost when the program ends, unlike Unity's prefs,
        /// which stay on disk between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static void SetInt(string key, int value) { ints[key] = value; }
        public static int GetInt(string key) { return ints.TryGetValue(key, out int value) ? value : 0; }
        public static bool HasKey(string key) { return ints.ContainsKey(key); }
        /// <summary>Prefs live in memory here: nothing to write.</summary>
        public static void Save() { }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Resources {
        /// <summary>
        /// An asset named after the file found at Resources/path (any extension) beside the program.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new() {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // The loaded asset is an empty object carrying only the file's name; Unity's asset
            // holds the file's content.
            return file == null ? null : new T { name = Path.GetFileNameWithoutExtension(file) };
        }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Random {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return random.Next(min, max); }
        /// <summary>
        /// The maximum itself is never returned, since NextDouble stays below 1; Unity's float
        /// Range can return it.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Time {
        public static float timeScale = 1;
        /// <summary>Scaled seconds since the engine started.</summary>
        public static float time;
    }

    /// <summary>
    /// The host's side of the engine: it builds scenes, moves time on in frames, clicks and prints
    /// the screen. Static, as the engine is: one scene at a time.
    /// </summary>
    public static class Engine {
        public const float FrameTime = 1 / 30f;

        internal class Timer { public Component owner; public float due; public Action act; public string method; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static string nextScene;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static bool building;

        /// <summary>
        /// Destroys every object and forgets scenes, timers and tweens: a clean engine.
        /// </summary>
        public static void Reset() {
            foreach (GameObject root in objects.Where(go => go.transform.parent == null).ToList()) DestroyNow(root);
            objects.Clear(); kept.Clear(); doomed.Clear(); timers.Clear(); scenes.Clear(); touching.Clear();
            Tween.running.Clear();
            nextScene = null;
            Time.timeScale = 1;
            Time.time = 0;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>
        /// Destroys every object that DontDestroyOnLoad does not keep and builds the scene.
        /// </summary>
        public static bool LoadScene(string name) {
            if (!scenes.TryGetValue(name, out Action build)) {
                Debug.Log("No scene named " + name);
                return false;
            }
            foreach (GameObject root in objects.Where(go => go.transform.parent == null && !kept.Contains(go)).ToList()) DestroyNow(root);
            Build(build);
            return true;
        }

        /// <summary>
        /// Runs a builder as a scene loads: its objects wake only once all are made and set.
        /// </summary>
        public static void Build(Action build) {
            int first = objects.Count;
            building = true;
            try { build(); } finally { building = false; }
            wakeAll(objects.Skip(first).ToList());
        }

        /// <summary>
        /// Takes an object and its children out of the scene, as a prefab asset.
        /// </summary>
        public static GameObject MakePrefab(GameObject go) {
            foreach (GameObject part in go.Tree()) { part.isPrefab = true; objects.Remove(part); }
            return go;
        }

        /// <summary>
        /// One frame: pending Starts, the input, Update, due Invokes and tweens on scaled time,
        /// triggers, then the end of the frame (destroys and a requested scene load).
        /// </summary>
        public static void Frame(Action input = null) {
            foreach (Component component in liveComponents().Where(c => !c.started)) {
                component.started = true;
                Call(component, "Start");
            }
            input?.Invoke();
            foreach (Component component in liveComponents()) Call(component, "Update");

            float dt = FrameTime * Time.timeScale;
            Time.time += dt;
            foreach (Timer timer in timers.Where(t => t.due <= Time.time).OrderBy(t => t.due).ToList())
                if (timers.Remove(timer) && timer.owner) timer.act();
            Tween.UpdateAll(dt);
            // Triggers are checked after Update; Unity delivers trigger messages in its physics
            // step, before Update.
            checkTriggers();

            while (doomed.Count > 0) {
                Object obj = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(obj);
            }
            if (nextScene != null) {
                string scene = nextScene;
                nextScene = null;
                LoadScene(scene);
            }
        }

        public static void Wait(float seconds) {
            for (int i = 0; i < MathF.Round(seconds / FrameTime); i++) Frame();
        }

        /// <summary>
        /// A player's click on the active Button or Toggle of that name, inside a frame. It does
        /// nothing where the control can't be pressed.
        /// </summary>
        public static void Click(string name) {
            GameObject go = GameObject.Find(name);
            Selectable control = go ? go.GetComponent<Selectable>() : null;
            if (!control) {
                Debug.Log("No button or toggle on screen named " + name);
                return;
            }
            Frame(() => {
                if (!control.interactable) Debug.Log(name + " can't be pressed now");
                else if (control is Toggle toggle) toggle.isOn = !toggle.isOn;
                else ((Button)control).onClick.Invoke();
            });
        }

        /// <summary>
        /// The renderer's stand-in: each active object with its position and what a player sees of
        /// its UI.
        /// </summary>
        public static string Look() {
            StringBuilder screen = new StringBuilder();
            foreach (GameObject root in objects.Where(go => go.transform.parent == null)) look(root, 0, screen);
            return screen.ToString();
        }

        static void look(GameObject go, int depth, StringBuilder screen) {
            if (!go.activeSelf) return;
            screen.Append(' ', depth * 2).Append(go.name).Append(' ').Append(go.transform.position);
            foreach (Component component in go.components) {
                if (component is Selectable control)
                    screen.Append(control is Toggle toggle ? (toggle.isOn ? " [toggle on" : " [toggle off") : " [button")
                        .Append(control.interactable ? "]" : ", locked]");
                if (component is Animator animator && animator.state != null) screen.Append(" playing ").Append(animator.state);
                if (component is ParticleSystem particles && particles.isPlaying) screen.Append(" particles on");
                if (component is Image image)
                    screen.AppendFormat(" image {0} filled {1:0%}", image.sprite ? image.sprite.name : "blank", image.fillAmount);
            }
            screen.AppendLine();
            foreach (Transform child in go.transform.children) look(child.gameObject, depth + 1, screen);
        }

        static IEnumerable<Component> liveComponents() {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components)
                .Where(c => c.awoken && c.isEnabled).ToList().Where(c => c);
        }

        internal static void Schedule(Component owner, float delay, Action act, string method = null) {
            timers.Add(new Timer { owner = owner, due = Time.time + delay, act = act, method = method });
        }

        internal static void Wake(Component component) {
            if (building || component.gameObject.isPrefab) return;
            if (!component.awoken) {
                component.awoken = true;
                Call(component, "Awake");
            }
            if (component.isEnabled && component) Call(component, "OnEnable");
        }

        static void wakeAll(List<GameObject> made) {
            foreach (GameObject go in made)
                if (go && go.activeInHierarchy) foreach (Component component in go.components.ToList()) Wake(component);
        }

        internal static void Activate(GameObject go, bool active) {
            if (building || go.isPrefab) return;
            foreach (Component component in go.components.ToList()) {
                if (active) Wake(component);
                else if (component.awoken && component.isEnabled) Call(component, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Activate(child.gameObject, active);
        }

        internal static void DestroyNow(Object obj) {
            if (!obj) return;
            if (obj is GameObject go) {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (Component component in go.components.ToList()) drop(component, active);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
                kept.Remove(go);
            }
            else {
                Component component = (Component)obj;
                component.gameObject.components.Remove(component);
                drop(component, component.gameObject.activeInHierarchy);
            }
            obj.destroyed = true;
        }

        static void drop(Component component, bool active) {
            if (active && component.awoken && component.isEnabled) Call(component, "OnDisable");
            component.destroyed = true;
            timers.RemoveAll(timer => ReferenceEquals(timer.owner, component));
        }

        /// <summary>
        /// Calls a method by name, public or private, with the value where it takes one.
        /// </summary>
        internal static bool Call(Component component, string methodName, object value = null) {
            Type type = component.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo method)) {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                methods[(type, methodName)] = method;
            }
            if (method == null) return false;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            // An exception thrown by the method passes out through Frame to its caller, whereas
            // Unity logs it and carries on with the frame.
            method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
            return true;
        }

        internal static void Send(IEnumerable<GameObject> targets, string methodName, object value, bool requireReceiver) {
            bool received = false;
            foreach (GameObject go in targets.ToList())
                foreach (Component component in go.components.ToList())
                    if (component) received |= Call(component, methodName, value);
            if (!received && requireReceiver) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        internal static T Instantiate<T>(T original, Action<Transform> place) where T : Object {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = copyTree(source, null, copies);
            copy.name = source.name + "(Clone)";
            place?.Invoke(copy.transform);

            // References into the copied hierarchy point at the copies; run-time listeners stay behind.
            foreach (Component component in copies.Values.OfType<Component>())
                for (Type t = component.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        object value = field.GetValue(component);
                        if (value is Object asset && copies.TryGetValue(asset, out Object inCopy)) field.SetValue(component, inCopy);
                        else if (value is UnityEventBase) field.SetValue(component, Activator.CreateInstance(value.GetType()));
                    }
            wakeAll(copy.Tree().ToList());
            return (T)copies[original];
        }

        static GameObject copyTree(GameObject source, Transform parent, Dictionary<Object, Object> copies) {
            GameObject copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform))) {
                Component part = (Component)component.Copy();
                part.awoken = part.started = false;
                copy.components.Add(part);
                copies[component] = part;
            }
            foreach (Transform child in source.transform.children) copyTree(child.gameObject, copy.transform, copies);
            return copy;
        }

        /// <summary>
        /// Each frame, a trigger box that starts to overlap a box of another root object sends
        /// OnTriggerEnter to both objects and up their parents.
        /// </summary>
        static void checkTriggers() {
            // Only OnTriggerEnter is ever sent; Unity also sends OnTriggerStay and OnTriggerExit.
            List<BoxCollider> boxes = liveComponents().OfType<BoxCollider>().ToList();
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++) {
                    BoxCollider a = boxes[i], b = boxes[j];
                    // No Rigidbody is needed for a trigger here, unlike Unity, where one of the
                    // two colliders must have one.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject.Ancestors().Last() == b.gameObject.Ancestors().Last() || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Send(a.gameObject.Ancestors(), "OnTriggerEnter", b, false);
                    Send(b.gameObject.Ancestors(), "OnTriggerEnter", a, false);
                }
            touching = now;
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.nextScene = sceneName; }
    }
}

namespace UnityEngine.Analytics {
    public static class Analytics {
        /// <summary>
        /// The event is only written to the log; Unity's CustomEvent sends it to its Analytics
        /// service and returns a result.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) {
            Debug.Log("Analytics " + customEventName + ": " + string.Join(", ", eventData.Select(pair => pair.Key + "=" + pair.Value)));
        }
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listeners added at run time; an Invoke runs those present when it starts.
    /// </summary>
    public abstract class UnityEventBase {
        internal readonly List<Delegate> calls = new List<Delegate>();
    }

    public class UnityEvent : UnityEventBase {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI {
    public class Selectable : Behaviour {
        public bool interactable = true;
    }

    public class Button : Selectable {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable {
        bool _isOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn {
            get { return _isOn; }
            set {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Image : Behaviour {
        public Sprite sprite;
        public float fillAmount = 1;
        /// <summary>Nothing has a pixel size here.</summary>
        public void SetNativeSize() { }
    }
}
