// Stand-in for Unity (UnityEngine core): objects, game objects, components, transforms, scripts, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class MissingReferenceException : Exception
{
    public MissingReferenceException(string msg) : base(msg) { }
}

// Base of what the engine owns; compares equal to null once destroyed.
public class Object
{
    [NonSerialized] internal bool m_bDestroyed;
    [NonSerialized] private string m_strName = "";
    public virtual string name { get => m_strName; set => m_strName = value ?? ""; }

    internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_bDestroyed;
    public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => o is Object u ? this == u : o == null && m_bDestroyed;
    public override int GetHashCode() => base.GetHashCode();

    public static Object Instantiate(Object original) => Engine.Clone(original, null, false, null);
    public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

    // Takes effect at the end of the frame, or t seconds of game time later.
    public static void Destroy(Object obj, float t = 0f)
    {
        if (!IsNull(obj)) Engine.s_lstPendingDestroy.Add((obj, Engine.s_dTime + Math.Max(0f, t)));
    }

    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject ?? (target as Component)?.m_go;
        if (IsNull(go)) return;
        if (go.m_transform.m_parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        else Engine.SetDDOL(go, true);
    }

    public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(Engine.ActiveComponents<T>()).ToArray();
}

public enum SendMessageOptions { RequireReceiver }

public sealed class GameObject : Object
{
    [NonSerialized] internal readonly List<Component> m_lstComp = new();
    [NonSerialized] internal Transform m_transform;
    [NonSerialized] internal bool m_bActive = true;
    [NonSerialized] internal bool m_bHidden;  // a loaded prefab template, or a copy under construction
    [NonSerialized] internal bool m_bDDOL;    // in the DontDestroyOnLoad scene
    public string tag = "Untagged";
    public int layer;

    public GameObject(string name) : this(name, false) { }
    internal GameObject(string name, bool hidden)
    {
        this.name = name;
        m_bHidden = hidden;
        m_transform = new Transform { m_go = this };
        m_lstComp.Add(m_transform);
        if (!hidden) Engine.Register(this);
    }

    internal void Check()
    {
        if (m_bDestroyed) throw new MissingReferenceException("The GameObject '" + name + "' has been destroyed but you are still trying to access it.");
    }
    public Transform transform { get { Check(); return m_transform; } }
    public bool activeSelf => m_bActive;
    public bool activeInHierarchy => !m_bHidden && !m_bDestroyed && ActiveChain;
    internal bool ActiveChain => m_bActive && (m_transform.m_parent == null || m_transform.m_parent.m_go.ActiveChain);

    // Deactivating stops Updates and coroutines below; the first activation runs Awake.
    public void SetActive(bool value)
    {
        Check();
        if (m_bActive == value) return;
        bool was = activeInHierarchy;
        m_bActive = value;
        if (was != activeInHierarchy) Engine.RefreshActive(this);
    }

    // On an active object a script gets Awake and OnEnable at once.
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type t)
    {
        Check();
        if (t == typeof(Transform)) return m_transform;
        if (t == typeof(RectTransform))
        {
            if (!(m_transform is RectTransform)) Engine.ReplaceTransform(this, new RectTransform());
            return m_transform;
        }
        Component c = (Component)Activator.CreateInstance(t, true);
        c.m_go = this;
        m_lstComp.Add(c);
        if (!m_bHidden)
        {
            Engine.RegisterComponent(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Activate(mb);
        }
        return c;
    }

    // The first component of type T, derived types included.
    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    public Component GetComponent(Type t)
    {
        Check();
        return m_lstComp.Find(c => !c.m_bDestroyed && t.IsInstanceOfType(c));
    }
    public T[] GetComponents<T>()
    {
        List<T> l = new();
        foreach (Component c in m_lstComp) if (!c.m_bDestroyed && c is T t) l.Add(t);
        return l.ToArray();
    }
    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        T[] all = GetComponentsInChildren<T>(includeInactive);
        return all.Length > 0 ? all[0] : default;
    }
    // This object and its children, depth first; active ones only unless includeInactive.
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        Check();
        List<T> l = new();
        Engine.Collect(this, includeInactive, l);
        return l.ToArray();
    }
    public T GetComponentInParent<T>(bool includeInactive = false)
    {
        for (Transform t = transform; t != null; t = t.m_parent)
        {
            T c = includeInactive || t.m_go.ActiveChain ? t.m_go.GetComponent<T>() : default;
            if (c != null) return c;
        }
        return default;
    }

    // Calls the named method on every script of this object (active objects only); exceptions are logged.
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        if (!activeInHierarchy) return;
        bool found = false;
        foreach (Component c in m_lstComp.ToArray())
            if (c is MonoBehaviour mb && !mb.m_bDestroyed) found |= Engine.Call(mb, methodName, value, value != null);
        if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }

    // An active object in the scene (DontDestroyOnLoad ones too) by name or by path "A/B".
    public static GameObject Find(string name)
    {
        string[] parts = name.TrimStart('/').Split('/');
        foreach (GameObject go in Engine.s_lstObjects)
        {
            if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
            Transform t = go.m_transform;
            int i = parts.Length - 2;
            for (; i >= 0 && (t = t.m_parent) != null && t.m_go.name == parts[i]; i--) { }
            if (i < 0 && (!name.StartsWith("/") || t.m_parent == null)) return go;
        }
        return null;
    }
}

public class Component : Object
{
    [NonSerialized] internal GameObject m_go;
    public GameObject gameObject
    {
        get
        {
            if (m_bDestroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
            return m_go;
        }
    }
    public Transform transform => gameObject.transform;
    public override string name { get => m_go.name; set => m_go.name = value; }
    /// <summary>
    /// Read only in this stub; Unity's Component.tag can also be set, which writes the object's
    /// tag.
    /// </summary>
    public string tag { get => gameObject.tag; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>(bool includeInactive = false) => gameObject.GetComponentInParent<T>(includeInactive);
}

// Local position, rotation and scale under a parent; children keep sibling order.
public class Transform : Component
{
    internal Vector3 m_localPos;
    internal Quaternion m_localRot = Quaternion.identity;
    internal Vector3 m_localScale = Vector3.one;
    [NonSerialized] internal Transform m_parent;
    [NonSerialized] internal List<Transform> m_children = new();
    internal Transform() { }

    public Vector3 localPosition { get => m_localPos; set => m_localPos = value; }
    /// <summary>
    /// This stub gives localRotation no getter; in Unity it can be read, returning the local
    /// rotation.
    /// </summary>
    public Quaternion localRotation { set => m_localRot = value.Norm(); }
    public Vector3 localScale { get => m_localScale; set => m_localScale = value; }
    public Vector3 localEulerAngles { get => m_localRot.eulerAngles; set => m_localRot = Quaternion.Euler(value); }
    public Vector3 position
    {
        get => m_parent == null ? m_localPos : m_parent.TransformPoint(m_localPos);
        set => m_localPos = m_parent == null ? value : m_parent.InverseTransformPoint(value);
    }
    public Quaternion rotation
    {
        get => m_parent == null ? m_localRot : m_parent.rotation * m_localRot;
        set => m_localRot = (m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value).Norm();
    }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);
    /// <summary>
    /// Only a getter here; Unity's forward can also be set, which turns the transform to face that
    /// direction.
    /// </summary>
    public Vector3 forward { get => rotation * Vector3.forward; }

    /// <summary>
    /// Read only here; in Unity, assigning parent reparents the transform like SetParent with the
    /// world pose kept.
    /// </summary>
    public Transform parent { get => m_parent; }
    public Transform root => m_parent == null ? this : m_parent.root;
    public int childCount => m_children.Count;
    public Transform GetChild(int index) => m_children[index];

    public void SetParent(Transform p) => SetParent(p, true);
    // Appends as the last child; keeps the world pose when worldPositionStays.
    public void SetParent(Transform p, bool worldPositionStays)
    {
        for (Transform t = p; t != null; t = t.m_parent)
            if (t == this) { Debug.LogError("Cannot make a transform a child of itself."); return; }
        bool was = m_go.activeInHierarchy;
        Vector3 wp = position, ws = lossyScale;
        Quaternion wr = rotation;
        m_parent?.m_children.Remove(this);
        m_parent = p;
        p?.m_children.Add(this);
        if (worldPositionStays)
        {
            position = wp;
            rotation = wr;
            m_localScale = p == null ? ws : Div(ws, p.lossyScale);
        }
        if (p != null && !m_go.m_bHidden) Engine.SetDDOL(m_go, p.root.m_go.m_bDDOL);
        if (was != m_go.activeInHierarchy) Engine.RefreshActive(m_go);
    }

    // A child by name or by path "A/B", active or not.
    public Transform Find(string path)
    {
        Transform t = this;
        foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            if ((t = t.m_children.Find(c => c.m_go.name == part)) == null) return null;
        return t;
    }

    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 v = m_localPos + m_localRot * Vector3.Scale(m_localScale, p);
        return m_parent == null ? v : m_parent.TransformPoint(v);
    }
    public Vector3 InverseTransformPoint(Vector3 p) =>
        Div(Quaternion.Inverse(m_localRot) * ((m_parent == null ? p : m_parent.InverseTransformPoint(p)) - m_localPos), m_localScale);
    private static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

    // Turns about the local axes (Euler degrees).
    public void Rotate(Vector3 euler) => localRotation = m_localRot * Quaternion.Euler(euler);
}

public class Behaviour : Component
{
    private bool m_bEnabled = true;
    public bool enabled
    {
        // With no setter, enabled stays true for every script in this stub; Unity lets it be set,
        // with OnEnable and OnDisable following.
        get => m_bEnabled;
    }
    public bool isActiveAndEnabled => m_bEnabled && !m_bDestroyed && m_go.activeInHierarchy;
}

// A script: Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy and messages, any visibility.
public class MonoBehaviour : Behaviour
{
    [NonSerialized] internal bool m_bAwoken, m_bStarted, m_bOnEnabled, m_bResolved;
    [NonSerialized] internal Action m_update, m_lateUpdate;

    // Runs the routine at once up to its first yield, then each frame after Update.
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return null;
        }
        Coroutine co = new(this, routine ?? throw new ArgumentNullException(nameof(routine)));
        Engine.s_lstCoroutines.Add(co);
        co.Advance();
        return co;
    }
}

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float m_fSeconds;
    public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
}

// A running routine. yield 0/null waits a frame, WaitForSeconds game time, a Coroutine or
// AsyncOperation until done; a yielded IEnumerator runs nested at once.
public sealed class Coroutine : YieldInstruction
{
    internal readonly MonoBehaviour m_owner;
    internal readonly Stack<IEnumerator> m_stack = new();
    internal bool m_bDone;
    private int m_iResumeFrame;
    private double m_dWakeTime;
    private object m_waitFor;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_stack.Push(routine); }

    internal bool Ready() => Time.frameCount >= m_iResumeFrame && Engine.s_dTime + 1e-5 >= m_dWakeTime
        && !(m_waitFor is Coroutine c && !c.m_bDone) && !(m_waitFor is AsyncOperation op && !op.isDone);

    internal void Advance()
    {
        m_waitFor = null;
        m_dWakeTime = 0;
        while (!m_bDone)
        {
            IEnumerator top = m_stack.Peek();
            bool more;
            try { more = top.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); m_bDone = true; return; }
            if (!more)
            {
                m_stack.Pop();
                m_bDone = m_stack.Count == 0;
                continue;
            }
            object y = top.Current;
            m_iResumeFrame = Time.frameCount + 1;
            if (y is IEnumerator nested) { m_stack.Push(nested); continue; }
            if (y is WaitForSeconds w) m_dWakeTime = Engine.s_dTime + w.m_fSeconds;
            else if (y is Coroutine || y is AsyncOperation) m_waitFor = y;
            return;
        }
    }
}

