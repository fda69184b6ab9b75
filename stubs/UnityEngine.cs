// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): not a
// rebuilt engine, only the object model, the messages Unity sends, coroutines, one frame loop, 2D
// trigger checks, prefs, a form POST and the plain components that src/ uses, so that the game's
// scripts run in a console host. Nothing is drawn and nothing is heard: renderers, images and audio
// keep what they were given. Host is the host's side: the start and the tests run frames, press
// keys, load scenes and clear everything through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // Unity's "fake null": a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        internal object CloneMembers() => MemberwiseClone();

        /// <summary>
        /// The rotation argument is ignored here, unlike Unity, which gives the clone that
        /// rotation; the stub's transforms hold no rotation at all.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = GameObject.CloneTree(source, null, map);
            foreach (Component c in copy.AllComponents())
            {
                foreach (FieldInfo f in Fields(c.GetType()))
                {
                    f.SetValue(c, Remap(f.GetValue(c), map));
                }
                c.OnCloned();
            }
            copy.transform.position = position;
            if (copy.activeInHierarchy)
            {
                copy.Propagate(true);
            }
            return (T)map[original];
        }

        /// <summary>
        /// For a child object, this stub keeps its whole root; Unity applies DontDestroyOnLoad only
        /// to root objects and warns for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? ((Component)target).gameObject;
            g.transform.root.gameObject.keep = true;
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        // References into the original hierarchy point at the clone's copies; arrays, lists and
        // serializable classes are copied as Unity copies serialized data.
        static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case Array array:
                    Array newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(Remap(array.GetValue(i), map), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        newList.Add(Remap(item, map));
                    }
                    return newList;
            }
            Type type = value.GetType();
            if (!type.IsClass || type.Assembly == typeof(object).Assembly || !type.IsDefined(typeof(SerializableAttribute), false))
            {
                return value;
            }
            object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            foreach (FieldInfo f in Fields(type))
            {
                f.SetValue(copy, Remap(f.GetValue(copy), map));
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        internal bool isPrefab;
        bool active = true;

        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, new Transform())
        {
        }

        GameObject(string name, Transform t)
        {
            this.name = name;
            all.Add(this);
            Attach(t);
        }

        void Attach(Transform t)
        {
            t.gameObject = this;
            if (transform != null)
            {
                t.CopyFrom(transform);
                components.Remove(transform);
            }
            components.Insert(0, t);
            transform = t;
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => !destroyed && active && !isPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (activeInHierarchy != was)
            {
                Propagate(!was);
            }
        }

        // Sends Awake/OnEnable or OnDisable down the hierarchy, as an object's active state changes.
        internal void Propagate(bool nowActive)
        {
            foreach (Component c in components.ToList())
            {
                if (nowActive)
                {
                    c.Wake();
                }
                else
                {
                    if (c is Behaviour b && b.enabled)
                    {
                        Messages.Send(c, "OnDisable");
                    }
                    (c as MonoBehaviour)?.coroutines.ForEach(r => r.done = true);
                }
            }
            foreach (Transform child in transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Propagate(nowActive);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(Transform).IsAssignableFrom(typeof(T)))
            {
                Attach((Transform)(object)Activator.CreateInstance<T>());
                return (T)(object)transform;
            }
            T c = Activator.CreateInstance<T>();
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy)
            {
                c.Wake();
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// The name must match whole here; Unity also reads a name that contains '/' as a path down
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        /// <summary>
        /// A message that no component handles is silently ignored here, whereas Unity's
        /// SendMessage logs an error unless told that no receiver is required.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour c in components.OfType<MonoBehaviour>().ToList())
            {
                Messages.Send(c, methodName, value);
            }
        }

        internal IEnumerable<Component> AllComponents() =>
            components.Concat(transform.children.SelectMany(t => t.gameObject.AllComponents()));

        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, (Transform)Activator.CreateInstance(source.transform.GetType()));
            copy.layer = source.layer;
            copy.active = source.active;
            copy.transform.CopyFrom(source.transform);
            copy.transform.parentField = parent;
            parent?.children.Add(copy.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var clone = (Component)c.CloneMembers();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        /// <summary>
        /// Marks the whole tree destroyed at once and sends no OnDestroy, unlike Unity's Destroy,
        /// which waits for the end of the frame and calls OnDestroy.
        /// </summary>
        internal void Destroy()
        {
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Destroy();
            }
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Messages.Send(this, "Awake");
            }
            if (this is Behaviour b && b.enabled && gameObject.activeInHierarchy)
            {
                Messages.Send(this, "OnEnable");
            }
        }

        internal virtual void OnCloned()
        {
            awoken = false;
            started = false;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (gameObject.activeInHierarchy)
                {
                    Messages.Send(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal int resumeFrame;
        internal double resumeTime;
        internal WWW waitFor;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// There is no check for an inactive object here; Unity refuses to start a coroutine on an
        /// inactive object and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine };
            coroutines.Add(c);
            Host.Step(c);
            return c;
        }

        public void StopCoroutine(IEnumerator routine) => coroutines.ForEach(c => c.done |= c.routine == routine);

        public void StopCoroutine(Coroutine routine) => routine.done = true;

        internal override void OnCloned()
        {
            base.OnCloned();
            coroutines = new List<Coroutine>();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Finds a message by name, private or public, up the class chain, and calls it with or without its argument.
    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static bool Send(Component target, string name, object arg = null)
        {
            Type type = target.GetType();
            if (!cache.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                cache[(type, name)] = method;
            }
            if (method == null)
            {
                return false;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new[] { arg };
            method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            return true;
        }
    }

    public class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// These are always the world axes here, since the stub has no rotation; in Unity, up and
        /// right turn with the object.
        /// </summary>
        public Vector3 up => Vector3.up;
        public Vector3 right => Vector3.right;
        public Transform root => parentField == null ? this : parentField.root;

        public Vector3 position
        {
            // Only the parents' offsets add up here; Unity's world position also applies the
            // parents' rotation and scale.
            get => parentField == null ? localPosition : parentField.position + localPosition;
            set => localPosition = parentField == null ? value : value - parentField.position;
        }

        // Like Unity, a new parent keeps the child's world position.
        public Transform parent
        {
            get => parentField;
            set
            {
                bool was = gameObject.activeInHierarchy;
                Vector3 world = position;
                parentField?.children.Remove(this);
                parentField = value;
                value?.children.Add(this);
                position = world;
                if (gameObject.activeInHierarchy != was)
                {
                    gameObject.Propagate(!was);
                }
            }
        }

        /// <summary>
        /// Searches direct children only; Unity's Transform.Find also takes a path with '/' to
        /// reach deeper children.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);

        public void Translate(Vector3 translation, Space relativeTo) => position += translation;

        internal void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            if (other.parentField != null && other.gameObject == gameObject)
            {
                parentField = other.parentField;
                parentField.children[parentField.children.IndexOf(other)] = this;
                children.AddRange(other.children);
                children.ForEach(c => c.parentField = this);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // This is simply the local position, with no anchors or pivot; Unity measures
            // anchoredPosition from the anchors.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public enum Space { World }

    public class Renderer : Behaviour
    {
        public string sortingLayerName;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        // Audio is a device: the stand-in keeps what it was asked to play.
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) => played.Add(clip);

        internal override void OnCloned()
        {
            base.OnCloned();
            played = new List<AudioClip>();
        }
    }

    public class Animator : Behaviour
    {
        public string currentState { get; private set; }

        public void Play(string stateName) => currentState = stateName;
    }

    public class Gradient
    {
    }

    public class ParticleSystem : Component
    {
        Gradient lifetimeGradient;

        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        // A handle on the system, as in Unity: setting color on a copy writes to the system.
        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem system;
            internal ColorOverLifetimeModule(ParticleSystem system) { this.system = system; }
            public Gradient color { get => system.lifetimeGradient; set => system.lifetimeGradient = value; }
        }
    }

    public class Rigidbody2D : Component
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Time
    {
        internal static double now;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float time => (float)now;
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; }

        /// <summary>
        /// Messages go to Host.Logs here, not to a console or log file as in Unity.
        /// </summary>
        public static void Log(object message) => Host.Logs.Add(message?.ToString());
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static void Quit()
        {
            foreach (GameObject g in GameObject.all.Where(g => g.activeInHierarchy).ToList())
            {
                g.SendMessage("OnApplicationQuit");
            }
            PlayerPrefs.Save();
            Host.QuitRequested = true;
        }
    }

    // Kept in a file in the folder that the host sets; only in memory while it sets none.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values = new Dictionary<string, string>();

        static string FilePath => Host.PrefsFolder == null ? null : Path.Combine(Host.PrefsFolder, "playerprefs.json");

        internal static void Load()
        {
            string path = FilePath;
            values = path != null && File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value.ToString();
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;

        public static void Save()
        {
            string path = FilePath;
            if (path != null)
            {
                Directory.CreateDirectory(Host.PrefsFolder);
                File.WriteAllText(path, JsonSerializer.Serialize(values));
            }
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    // A real HTTP POST of the form, done in the background; isDone tells when it has ended.
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task sending;
        readonly System.Threading.CancellationTokenSource cancel = new System.Threading.CancellationTokenSource();
        string body;

        public readonly string url;
        internal readonly WWWForm form;

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            this.form = form;
            Host.LastRequest = this;
            sending = Send();
        }

        async Task Send()
        {
            try
            {
                HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields), cancel.Token);
                body = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone => sending.IsCompleted;
        public string error { get; private set; }
        public string text => body ?? string.Empty;

        public void Dispose() => cancel.Cancel();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    // The host's side of the engine: what Unity's player loop, scene loader and device do.
    public static class Host
    {
        static int frame;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static string ActiveScene { get; private set; } = string.Empty;
        public static bool QuitRequested { get; internal set; }
        public static List<string> Logs { get; } = new List<string>();
        public static WWW LastRequest { get; internal set; }

        static string prefsFolder;

        public static string PrefsFolder
        {
            get => prefsFolder;
            set
            {
                prefsFolder = value;
                PlayerPrefs.Load();
            }
        }

        // An object that only stands as a prefab: never active itself, only cloned.
        public static GameObject Prefab(string name) => new GameObject(name) { isPrefab = true };

        public static void PressKey(KeyCode key) => Input.pressed.Add(key);

        public static void LoadScene(string name, Action build = null)
        {
            foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null && !g.keep && !g.isPrefab).ToList())
            {
                if (g.activeInHierarchy)
                {
                    g.Propagate(false);
                }
                g.Destroy();
            }
            ActiveScene = name;
            build?.Invoke();
            foreach (GameObject g in GameObject.all.Where(g => g.activeInHierarchy).ToList())
            {
                // Every object gets 0 here, whereas Unity passes the build index of the scene that
                // was loaded.
                g.SendMessage("OnLevelWasLoaded", 0);
            }
        }

        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (float t = 0; t < seconds - deltaTime / 2 && !QuitRequested; t += deltaTime)
            {
                RunFrame(deltaTime);
            }
        }

        /// <summary>
        /// Each call sends FixedUpdate exactly once, with the frame's own step; Unity sends it on a
        /// fixed timestep, which can mean zero or several calls a frame. LateUpdate is never sent
        /// by this stub.
        /// </summary>
        public static void RunFrame(float deltaTime = 0.02f)
        {
            frame++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.now += Time.deltaTime;
            Input.down = Input.pressed;
            Input.pressed = new HashSet<KeyCode>();

            foreach (MonoBehaviour b in Running())
            {
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Messages.Send(b, "Start");
                }
            }
            if (Time.deltaTime > 0)
            {
                foreach (MonoBehaviour b in Running().Where(b => b.started))
                {
                    if (Live(b))
                    {
                        Messages.Send(b, "FixedUpdate");
                    }
                }
                CheckTriggers();
            }
            foreach (MonoBehaviour b in Running().Where(b => b.started))
            {
                if (Live(b))
                {
                    Messages.Send(b, "Update");
                }
            }
            foreach (MonoBehaviour b in Running())
            {
                foreach (Coroutine c in b.coroutines.ToList())
                {
                    bool ready = c.waitFor != null ? c.waitFor.isDone : c.resumeTime > 0 ? Time.now >= c.resumeTime - 1e-6 : frame >= c.resumeFrame;
                    if (!c.done && ready && b.gameObject.activeInHierarchy)
                    {
                        Step(c);
                    }
                }
                b.coroutines.RemoveAll(c => c.done);
            }
        }

        internal static void Step(Coroutine c)
        {
            if (c.done || !c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            c.waitFor = c.routine.Current as WWW;
            c.resumeTime = c.routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
            c.resumeFrame = frame + 1;
        }

        static bool Live(Behaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        static List<MonoBehaviour> Running() =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>
        /// Any two enabled colliders on different objects count here; Unity also needs a
        /// Rigidbody2D and a collider set as a trigger. A pair that parts gets no OnTriggerExit2D.
        /// </summary>
        static void CheckTriggers()
        {
            List<Collider2D> colliders = GameObject.all.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b))
                    {
                        continue;
                    }
                    string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    if (Live(a) && Live(b))
                    {
                        a.gameObject.SendMessage(message, b);
                    }
                    if (Live(a) && Live(b))
                    {
                        b.gameObject.SendMessage(message, a);
                    }
                    // A collider switched off by a trigger message loses its contacts, as in Unity.
                    if (Live(a) && Live(b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            touching = now;
        }

        /// <summary>
        /// Sizes here ignore the objects' scale, unlike Unity's colliders, and only circles and
        /// boxes are handled.
        /// </summary>
        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 pa = a.transform.position, pb = b.transform.position;
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                return Vector2.Distance(pa, pb) <= ca.radius + cb.radius;
            }
            if (a is BoxCollider2D ba && b is BoxCollider2D bb)
            {
                return Mathf.Abs(pa.x - pb.x) <= (ba.size.x + bb.size.x) / 2 && Mathf.Abs(pa.y - pb.y) <= (ba.size.y + bb.size.y) / 2;
            }
            var circle = (CircleCollider2D)(a as CircleCollider2D ?? b);
            var box = (BoxCollider2D)(a as BoxCollider2D ?? b);
            Vector2 c = circle.transform.position, p = box.transform.position;
            var nearest = new Vector2(Mathf.Clamp(c.x, p.x - box.size.x / 2, p.x + box.size.x / 2), Mathf.Clamp(c.y, p.y - box.size.y / 2, p.y + box.size.y / 2));
            return Vector2.Distance(c, nearest) <= circle.radius;
        }

        // Clears every object and the engine's state, as a fresh start of the player (between tests).
        public static void Reset()
        {
            foreach (GameObject g in GameObject.all.ToList())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            GameObject.all.Clear();
            touching.Clear();
            frame = 0;
            Time.now = 0;
            Time.timeScale = 1f;
            Input.pressed.Clear();
            Input.down.Clear();
            ActiveScene = string.Empty;
            QuitRequested = false;
            Logs.Clear();
            LastRequest = null;
            Application.platform = RuntimePlatform.LinuxPlayer;
            PrefsFolder = null;
            DG.Tweening.DOTween.HostReset();
            EZ_Pooling.EZ_PoolManager.HostReset();
            UM_InAppPurchaseManager.HostReset();
            MNPopup.HostReset();
        }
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
        public static Scene GetActiveScene() => new Scene { name = Host.ActiveScene };
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    /// <summary>
    /// This stub has no onClick event, unlike Unity's Button.
    /// </summary>
    public class Button : Behaviour
    {
    }
}
