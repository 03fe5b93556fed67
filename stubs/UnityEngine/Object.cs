// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and the engine's
// messages. Not the engine: only what the project's built files call, plus EngineHost.RunFrame, the
// one call through which a host plays the engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61,
    }

    public class Object
    {
        static int s_nextId;
        readonly int m_id = ++s_nextId;
        internal bool m_destroyed;

        public string name { get; set; } = "";
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return m_id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_destroyed; }

        public override int GetHashCode() { return m_id; }

        public override string ToString() { return m_destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        protected virtual void OnDestroyObject() { }

        /// <summary>
        /// Destroys at once here, unlike Unity, which delays the destruction until after the
        /// current Update loop.
        /// </summary>
        public static void Destroy(Object obj) { DestroyImmediate(obj); }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            obj.OnDestroyObject();
            obj.m_destroyed = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Includes components on inactive game objects, unlike Unity, whose FindObjectsOfType
            // skips inactive objects.
            return GameObject.s_all.Where(g => g).SelectMany(g => g.m_components).OfType<T>().Where(c => c).ToArray();
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> s_all = new List<GameObject>();
        internal readonly List<Component> m_components = new List<Component>();

        bool m_active = true;

        public int layer { get; set; }
        public Transform transform { get; private set; }
        public bool activeSelf { get { return m_active; } }

        /// <summary>As in Unity, components added while inactive wake on activation, each getting
        /// Awake then OnEnable; a host sets serialized fields in between.</summary>
        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            foreach (Component c in m_components.ToArray())
            {
                if (value && !c.m_awoken)
                {
                    c.m_awoken = true;
                    EngineHost.Send(c, "Awake");
                }
                if (c is Behaviour b && b.enabled && !c.m_destroyed)
                    EngineHost.Send(c, value ? "OnEnable" : "OnDisable");
            }
        }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(typeof(Transform));
            s_all.Add(this);
        }

        Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            // The name is copied once, so renaming the game object later leaves its components'
            // names unchanged, unlike Unity, where a component's name is its game object's name.
            c.name = name;
            m_components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1 })
                    if (t != null && GetComponent(t) == null)
                        AddComponent(t);
            Component c = Attach(type);
            if (!m_active) return c;
            c.m_awoken = true;
            EngineHost.Send(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.m_destroyed)
                EngineHost.Send(c, "OnEnable");
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && c)
                    return c;
            return null;
        }

        protected override void OnDestroyObject()
        {
            foreach (Component c in m_components.ToArray())
                DestroyImmediate(c);
            foreach (Transform child in transform.m_children.ToArray())
                DestroyImmediate(child.gameObject);
            s_all.Remove(this);
        }
    }

    public class Component : Object
    {
        internal bool m_awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        protected override void OnDestroyObject()
        {
            if (this is Behaviour b && b.isActiveAndEnabled && m_awoken)
                EngineHost.Send(this, "OnDisable");
            if (this is MonoBehaviour && m_awoken)
                EngineHost.Send(this, "OnDestroy");
            gameObject.m_components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        internal bool m_started;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (!m_destroyed && m_awoken && gameObject.activeSelf)
                    EngineHost.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// Looks only at the object's own active flag, unlike Unity, which uses activeInHierarchy
        /// so that an inactive parent also disables its children's behaviours.
        /// </summary>
        public bool isActiveAndEnabled { get { return m_enabled && !m_destroyed && gameObject.activeSelf; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Stack<IEnumerator>> m_coroutines = new List<Stack<IEnumerator>>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Starts even when the game object is inactive, whereas Unity refuses and logs an
            // error.
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            if (EngineHost.Step(stack))
                m_coroutines.Add(stack);
            return new Coroutine();
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            return StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }));
        }
    }

    /// <summary>
    /// Carries nothing, so a coroutine that yields one resumes on the next frame, whereas Unity
    /// holds it until the started coroutine ends.
    /// </summary>
    public sealed class Coroutine { }

    public class Transform : Component
    {
        Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                return m_parent == null ? s : Vector3.Scale(s, m_parent.lossyScale);
            }
        }
        public Matrix4x4 localToWorldMatrix { get { return new Matrix4x4(); } }

        public Transform parent
        {
            get { return m_parent; }
            // Leaves localPosition and localScale as they were, unlike Unity, which adjusts them
            // so that the world position and scale stay the same.
            set
            {
                m_parent?.m_children.Remove(this);
                m_parent = value;
                value?.m_children.Add(this);
            }
        }

        public Transform FindChild(string name)
        {
            // Matches direct children by exact name only, unlike Unity's Transform lookup, which
            // also takes slash-separated paths.
            return m_children.FirstOrDefault(c => c && c.gameObject.name == name);
        }
    }

    /// <summary>The host's side of the engine: the frame loop that Unity's player runs.</summary>
    public static class EngineHost
    {
        /// <summary>Runs one frame: advances Time, sends Start (once) and Update to live, enabled
        /// behaviours, steps their coroutines and MEC's, then sends the render messages to the
        /// behaviours whose GameObject has an enabled renderer.</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            List<Behaviour> live = Live();
            foreach (Behaviour b in live)
                if (!b.m_started && b.isActiveAndEnabled)
                {
                    b.m_started = true;
                    Send(b, "Start");
                }
            // Neither FixedUpdate nor LateUpdate is sent, whereas Unity's frame loop also sends
            // both.
            foreach (Behaviour b in Live())
                Send(b, "Update");
            foreach (MonoBehaviour mb in Live().OfType<MonoBehaviour>())
                foreach (Stack<IEnumerator> c in mb.m_coroutines.ToArray())
                    if (!Step(c))
                        mb.m_coroutines.Remove(c);
            FrameStepped?.Invoke();
            // Sent once a frame while the renderer is enabled, unlike Unity, which sends it for
            // each camera that renders the object.
            foreach (Behaviour b in Live())
                if (b.GetComponent<Renderer>() is Renderer r && r.enabled)
                    Send(b, "OnWillRenderObject");
            foreach (Behaviour b in Live())
                if (b.GetComponent<Renderer>() is Renderer r && r.enabled)
                    Send(b, "OnRenderObject");
        }

        /// <summary>Stand-ins of outside libraries hook their own per-frame work here.</summary>
        public static event Action FrameStepped;

        static List<Behaviour> Live()
        {
            return GameObject.s_all.ToArray().Where(g => g).SelectMany(g => g.m_components.ToArray())
                .OfType<Behaviour>().Where(b => b.isActiveAndEnabled).ToList();
        }

        internal static bool Step(Stack<IEnumerator> stack)
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator inner && !(inner is CustomYieldInstruction))
                {
                    stack.Push(inner);
                    continue;
                }
                if (top.Current is CustomYieldInstruction wait && wait.keepWaiting)
                    stack.Push(wait);
                return true;
            }
            return false;
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount)
                        return m;
            return null;
        }

        /// <summary>Sends an engine message by name, private methods included, as Unity does.</summary>
        internal static void Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, 0);
            if (m == null) return;
            try
            {
                object r = m.Invoke(c, null);
                if (r is IEnumerator e && c is MonoBehaviour mb)
                    mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the callback's exception to the host and ends the frame there, unlike
                // Unity, which logs it and goes on with the other behaviours.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }
    }
}
