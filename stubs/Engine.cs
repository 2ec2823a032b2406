// Stand-in of the Unity engine's objects and play loop: GameObjects, components, MonoBehaviour
// messages, coroutines, Invoke and deferred Destroy. Not the engine: only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { DontRequireReceiver }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>
        /// Clones the original's whole GameObject into the running scene and returns the clone, or
        /// the clone's component that matches the original.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var raiz = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copias = new Dictionary<Object, Object>();
            var clon = Engine.Clone(raiz, null, copias);
            clon.name = raiz.name + "(Clone)";
            // The rotation argument is ignored in this stub, while Unity applies it to the clone.
            clon.transform.position = position;
            Engine.AwakeTree(clon);
            return (T)copias[original];
        }

        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Engine.Time + t));

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool activo = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Engine.Attach(this, c);
            if (c is MonoBehaviour mb && activeInHierarchy && !Engine.loading && Engine.objects.Contains(this))
            {
                Engine.Awake(mb);
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool CompareTag(string t) => tag == t;
        public bool activeSelf => activo;
        public bool activeInHierarchy => activo && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activo = value;
            Engine.AwakeTree(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            var propio = GetComponent<T>();
            if (propio != null) return propio;
            foreach (var hijo in transform.children.Where(h => h.gameObject.activeInHierarchy))
            {
                var c = hijo.GetComponentInChildren<T>();
                if (c != null) return c;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            var propio = GetComponent<T>();
            return propio != null || transform.parent == null ? propio : transform.parent.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(gameObject, methodName, null);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform padre;

        public Vector3 position
        {
            // World position is the parent's plus the local one, with no parent scale or rotation
            // applied, unlike Unity's Transform.
            get => padre == null ? localPosition : padre.position + localPosition;
            set => localPosition = padre == null ? value : value - padre.position;
        }

        public Transform parent => padre;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Keeps the world position, as the engine does by default.</summary>
        public void SetParent(Transform p)
        {
            var mundo = position;
            padre?.children.Remove(this);
            padre = p;
            p?.children.Add(this);
            position = mundo;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);

        public void StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Engine.Find(GetType(), methodName).Invoke(this, null));

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.Time + time));
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : WaitForSeconds
    {
        /// <summary>
        /// Waits on the same frame clock as WaitForSeconds in this stub; Unity's realtime wait
        /// ignores Time.timeScale.
        /// </summary>
        public WaitForSecondsRealtime(float time) : base(time) { }
    }

    /// <summary>The play loop that the editor runs; the host drives it through Host.</summary>
    static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene, pendingScene;
        internal static bool loading;
        internal static long frame;
        /// <summary>
        /// Each frame adds exactly 0.02 s to this clock whatever the real time, unlike Unity, whose
        /// frame time varies.
        /// </summary>
        internal static double Time => frame * 0.02;

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
        }

        internal static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> copias)
        {
            var clon = new GameObject(original.name) { tag = original.tag };
            copias[original] = clon;
            copias[original.transform] = clon.transform;
            clon.transform.SetParent(parent);
            clon.transform.localPosition = original.transform.localPosition;
            clon.transform.localScale = original.transform.localScale;
            foreach (var c in original.components.Where(c => c is not Transform))
            {
                // Copied member by member: a field pointing at an object in the original hierarchy
                // still points there in the clone, and clones share lists; Unity's Instantiate
                // points such fields at the clone's own parts and copies serialized lists.
                var copia = (Component)c.Copy();
                if (copia is MonoBehaviour mb) mb.awoken = mb.started = false;
                Attach(clon, copia);
                copias[c] = copia;
            }
            foreach (var hijo in original.transform.children)
            {
                Clone(hijo.gameObject, clon.transform, copias);
            }
            // Set last, so that an inactive original's children stay in the clone's hierarchy.
            if (!original.activeSelf) clon.SetActive(false);
            return clon;
        }

        internal static bool Alive(MonoBehaviour mb) => mb && mb.gameObject && mb.gameObject.activeInHierarchy;

        internal static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake");
        }

        /// <summary>Awakes, in order of creation, what has become active under this object.</summary>
        internal static void AwakeTree(GameObject go)
        {
            if (loading || !go.activeInHierarchy) return;
            foreach (var mb in behaviours.ToList())
            {
                if (!mb.awoken && Alive(mb) && Under(mb.transform, go.transform)) Awake(mb);
            }
        }

        static bool Under(Transform t, Transform raiz) => t == raiz || (t.parent != null && Under(t.parent, raiz));

        internal static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
            {
                m = methods[(type, name)] = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            return m;
        }

        internal static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = Find(mb.GetType(), name);
            m?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        /// <summary>Calls the method of that name on every MonoBehaviour of an active object.</summary>
        internal static void Send(GameObject go, string name, object arg)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (Alive(mb)) Call(mb, name, arg);
            }
        }

        /// <summary>Runs a coroutine up to its next yield and files when it goes on.</summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            // A plain yield goes on in the next frame.
            var espera = routine.Current is WaitForSeconds w ? w.seconds : 0.01;
            coroutines.Add((owner, routine, Time + espera));
        }

        static bool Due(double due) => due <= Time + 1e-6;

        internal static void Frame()
        {
            frame++;
            var activos = behaviours.ToList();
            foreach (var mb in activos.Where(m => !m.started && Alive(m)).ToList())
            {
                mb.started = true;
                Call(mb, "Start");
            }
            // FixedUpdate runs exactly once each frame in this stub; Unity runs it once per fixed
            // step that fits, which can be none or several times a frame.
            foreach (var mb in activos.Where(m => m.started && Alive(m))) Call(mb, "FixedUpdate");
            Physics2D.Step();
            foreach (var mb in activos.Where(m => m.started && Alive(m))) Call(mb, "Update");

            foreach (var c in coroutines.Where(c => Due(c.due)).ToList())
            {
                coroutines.Remove(c);
                if (Alive(c.owner)) Step(c.owner, c.routine);
            }
            foreach (var i in invokes.Where(i => Due(i.due)).ToList())
            {
                invokes.Remove(i);
                if (i.owner) Call(i.owner, i.method);
            }
            foreach (var d in destroys.Where(d => Due(d.due)).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene != null) Load();
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            obj.destroyed = true;
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour mb) behaviours.Remove(mb);
                return;
            }
            var go = (GameObject)obj;
            foreach (var hijo in go.transform.children.ToList()) DestroyNow(hijo.gameObject);
            go.transform.parent?.children.Remove(go.transform);
            foreach (var comp in go.components.ToList()) DestroyNow(comp);
            objects.Remove(go);
        }

        /// <summary>Destroys every object of the scene, then builds the pending one.</summary>
        static void Load()
        {
            foreach (var go in objects.ToList()) DestroyNow(go);
            destroys.Clear();
            invokes.Clear();
            coroutines.Clear();
            activeScene = pendingScene;
            pendingScene = null;
            loading = true;
            scenes[activeScene]();
            loading = false;
            // Awake for the built scene runs in order of creation, an order Unity does not promise
            // between objects.
            foreach (var mb in behaviours.ToList())
            {
                if (!mb.awoken && Alive(mb)) Awake(mb);
            }
        }

        /// <summary>Takes a built hierarchy out of the running scene, as a prefab asset.</summary>
        internal static void Prefab(GameObject go)
        {
            objects.Remove(go);
            behaviours.RemoveAll(mb => mb.gameObject == go);
            foreach (var hijo in go.transform.children) Prefab(hijo.gameObject);
        }
    }

    /// <summary>What the editor's play mode does; for the host program only.</summary>
    public static class Host
    {
        /// <summary>Registers the builder that SceneManager.LoadScene runs for that name.</summary>
        public static void AddScene(string name, Action build) => Engine.scenes[name] = build;

        /// <summary>Keeps a built hierarchy out of the running scene; call once it is built.</summary>
        public static GameObject Prefab(GameObject go)
        {
            Engine.Prefab(go);
            return go;
        }

        /// <summary>A touch at that point during the next frame.</summary>
        public static void Touch(Vector2 position) => Input.pending.Add(new Touch { position = position });

        /// <summary>Runs one frame of 0.02 s.</summary>
        public static void Frame()
        {
            Input.touches = Input.pending.ToArray();
            Input.pending.Clear();
            Engine.Frame();
            Input.touches = new Touch[0];
        }
    }
}
