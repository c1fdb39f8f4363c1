// Stand-in for the Unity engine's object model: GameObjects, components, transforms, magic methods, coroutines and the frame loop.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            return Views.Clone(original);
        }

        public static void Destroy(Object obj)
        {
            // Destruction happens at once in this stub, with OnDisable and OnDestroy run before
            // the call returns, unlike Unity, which delays it until after the current Update loop;
            // a Transform passed here is silently ignored.
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && !(c is Transform)) c.gameObject.RemoveComponent(c);
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;
        internal bool destroyed;

        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // Every new object gets a RectTransform in this stub, unlike Unity, where a new
            // GameObject gets a plain Transform.
            transform = (Transform)Attach(new RectTransform());
            all.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy { get { return m_Active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == m_Active) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = Attach((Component)Activator.CreateInstance(type, true));
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found)
        {
            if (!activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (var child in transform.children) child.gameObject.Collect(found);
        }

        internal void RemoveComponent(Component c)
        {
            if (activeInHierarchy && c.awoken) Engine.Call(c, "OnDisable");
            if (c.awoken) Engine.Call(c, "OnDestroy");
            components.Remove(c);
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            if (activeInHierarchy) Engine.ActivationChanged(this, false);
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (var c in components) if (c.awoken) Engine.Call(c, "OnDestroy");
            destroyed = true;
            transform.parent = null;
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;
        private Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position
        {
            // World position here is only the sum of local positions up the chain, unlike Unity,
            // which also applies each parent's rotation and scale, so a parent scaled to 2 does
            // not double a child's offset here.
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                // Reparenting keeps the local position here, so the world position moves with the
                // new parent, unlike Unity's parent setter, which keeps the world position.
                bool was = gameObject.activeInHierarchy;
                m_Parent?.children.Remove(this);
                m_Parent = value;
                m_Parent?.children.Add(this);
                if (was != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, !was);
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_AnchoredPosition;

        /// <summary>
        /// The anchored position is stored apart from localPosition in this stub, unlike Unity's
        /// RectTransform, where setting one moves the other.
        /// </summary>
        public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>The frame loop: the host (Player or a test) calls Step; nothing else moves time.</summary>
    public static class Engine
    {
        public const float FrameSeconds = 0.02f;
        static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
        static readonly List<Routine> s_Routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        internal static event Action<float> onTick;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float waitUntil;
        }

        /// <summary>Runs an action on the main thread in the next frame; safe from any thread.</summary>
        public static void Post(Action action)
        {
            s_Posted.Enqueue(action);
        }

        public static void Step(float seconds)
        {
            do
            {
                float dt = Math.Min(FrameSeconds, seconds);
                Frame(dt);
                seconds -= dt;
            } while (seconds > 1e-4f);
        }

        static void Frame(float dt)
        {
            Time.Advance(dt);
            while (s_Posted.TryDequeue(out var action)) Guard(action);
            foreach (var go in GameObject.all.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (!(c is Behaviour b) || !b.enabled || !c.awoken || !go.activeInHierarchy) continue;
                    if (!c.started)
                    {
                        c.started = true;
                        Guard(() => Call(c, "Start"));
                    }
                    // Only Start and Update run each frame here, unlike Unity, which also calls
                    // FixedUpdate and LateUpdate.
                    Guard(() => Call(c, "Update"));
                }
            }
            foreach (var r in s_Routines.ToArray())
            {
                if (!r.owner.gameObject.activeInHierarchy) s_Routines.Remove(r);
                else if (Time.time >= r.waitUntil) Guard(() => Advance(r));
            }
            Guard(() => onTick?.Invoke(dt));
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            s_Routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            if (!r.body.MoveNext())
            {
                s_Routines.Remove(r);
                return;
            }
            // Only WaitForSeconds delays a routine; any other yielded value, a nested IEnumerator
            // included, resumes it the next frame, unlike Unity, which runs a yielded IEnumerator
            // to its end first.
            r.waitUntil = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (!(c is Behaviour b) || b.enabled) Call(c, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray())
            {
                if (active) Wake(c);
                else if (c.awoken && (!(c is Behaviour b) || b.enabled)) Call(c, "OnDisable");
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.m_Active) ActivationChanged(child.gameObject, active);
            }
        }

        internal static void Call(Component c, string method)
        {
            var key = (c.GetType(), method);
            if (!s_Methods.TryGetValue(key, out var m))
            {
                for (var t = c.GetType(); t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_Methods[key] = m;
            }
            try
            {
                // An IEnumerator returned by Start or any other message is dropped here, so its
                // body never runs, unlike Unity, which runs such a Start as a coroutine.
                m?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
