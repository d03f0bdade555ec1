// Stand-in for Unity (the engine player's loop): EngineHost drives frames and input; Engine holds the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine;

// What the host (example or test) calls to run the engine.
public static class EngineHost
{
    public static readonly List<string> Logs = new();
    // Called for every log line.
    public static Action<string> OnLog;
    // Logged exceptions and errors (LogException / LogError).
    public static int ExceptionCount;
    // Set by Application.Quit.
    public static bool QuitRequested;

    // A fresh engine: no objects, scenes, loads, coroutines, input, time, caches or logs.
    public static void Reset()
    {
        foreach (GameObject go in Engine.s_lstObjects)
        {
            go.m_bDestroyed = true;
            foreach (Component c in go.m_lstComp) c.m_bDestroyed = true;
        }
        Engine.s_lstObjects.Clear(); Engine.s_lstBehaviours.Clear(); Engine.s_lstColliders.Clear();
        Engine.s_lstPendingDestroy.Clear(); Engine.s_lstCoroutines.Clear();
        Engine.s_lstOps.Clear(); Engine.s_setOverlaps.Clear();
        DG.Tweening.DOTween.KillAll();
        Engine.s_keysPending.Clear(); Engine.s_keysNow.Clear();
        Engine.s_touchPending = Engine.s_touchNow = null;
        Engine.s_mousePos = Vector3.zero;
        Engine.s_iFrame = 0;
        Engine.s_dTime = 0;
        Resources.s_cache.Clear();
        PlayerPrefs.s_dic = null;
        SceneManagement.SceneManager.ResetState();
        EventSystem.current = null;
        Application.targetFrameRate = -1;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Logs.Clear();
        ExceptionCount = 0;
        QuitRequested = false;
    }

    // One frame of 1/60 s: loads, Start, Update, coroutines, LateUpdate, triggers, tweens, Destroy.
    public static void Step() => Engine.Step();
    public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }

    // GetKeyDown sees the key during the next Step only.
    public static void PressKey(KeyCode key) => Engine.s_keysPending.Add(key);

    // One touch (finger 0) seen by Input during the next Step only; also moves the mouse.
    public static void SetTouch(TouchPhase phase, float x, float y)
    {
        Vector2 pos = new(x, y);
        Engine.s_touchPending = new Touch { phase = phase, position = pos, deltaPosition = phase == TouchPhase.Began ? Vector2.zero : pos - Engine.s_lastTouch };
        Engine.s_lastTouch = pos;
        Engine.s_mousePos = pos;
    }

    // Pointer down, up and click on the object's handlers, as the event system sends them.
    public static void Click(GameObject go)
    {
        if (Object.IsNull(go)) throw new ArgumentNullException(nameof(go));
        PointerEventData data = new(EventSystem.current);
        GameObject press = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
        if (press == null) return;
        ExecuteEvents.Execute(press, data, ExecuteEvents.pointerUpHandler);
        if (ExecuteEvents.GetEventHandler<IPointerClickHandler>(go) == press) ExecuteEvents.Execute(press, data, ExecuteEvents.pointerClickHandler);
    }

    // OnApplicationFocus(focus) on every active, enabled script.
    public static void Focus(bool focus)
    {
        foreach (MonoBehaviour mb in Engine.s_lstBehaviours.ToArray())
            if (mb.isActiveAndEnabled) Engine.Call(mb, "OnApplicationFocus", focus, true);
    }
}

internal static class Engine
{
    internal static readonly List<GameObject> s_lstObjects = new();
    internal static readonly List<MonoBehaviour> s_lstBehaviours = new();
    internal static readonly List<Collider> s_lstColliders = new();
    internal static readonly List<(Object obj, double time)> s_lstPendingDestroy = new();
    internal static readonly List<Coroutine> s_lstCoroutines = new();
    internal static readonly List<AsyncOperation> s_lstOps = new();
    internal static HashSet<(Collider, Collider)> s_setOverlaps = new();
    internal static readonly HashSet<KeyCode> s_keysPending = new(), s_keysNow = new();
    internal static Touch? s_touchPending, s_touchNow;
    internal static Vector2 s_lastTouch;
    internal static Vector3 s_mousePos;
    internal static int s_iFrame;
    internal static double s_dTime;
    internal const double FRAME = 1.0 / 60.0;

    internal static void Step()
    {
        s_keysNow.UnionWith(s_keysPending);
        s_keysPending.Clear();
        (s_touchNow, s_touchPending) = (s_touchPending, null);
        // 1. scene loads and async requests
        foreach (AsyncOperation op in s_lstOps.ToArray())
        {
            if (op.m_iFramesLeft > 0) op.m_iFramesLeft--;
            if (op.m_iFramesLeft > 0) continue;
            s_lstOps.Remove(op);
            try { op.Finish(); } catch (Exception e) { Debug.LogException(e); }
        }
        // 2. Start; 3. Update (Start first for scripts not started yet)
        foreach (MonoBehaviour mb in s_lstBehaviours.ToArray())
            if (!mb.m_bStarted && Runnable(mb)) RunStart(mb);
        foreach (MonoBehaviour mb in s_lstBehaviours.ToArray())
        {
            if (!mb.m_bStarted && Runnable(mb)) RunStart(mb);
            if (Runnable(mb)) Run(mb, false);
        }
        // 4. coroutines
        foreach (Coroutine co in s_lstCoroutines.ToArray())
            if (!co.m_bDone && !co.m_owner.m_bDestroyed && co.Ready()) co.Advance();
        // 5. LateUpdate
        foreach (MonoBehaviour mb in s_lstBehaviours.ToArray())
            if (mb.m_bStarted && Runnable(mb)) Run(mb, true);
        // 6. triggers; 7. tweens; 8. deferred Destroy
        Physics.StepTriggers();
        DG.Tweening.DOTween.Step(Time.deltaTime);
        foreach (var p in s_lstPendingDestroy.ToArray())
        {
            if (p.time > s_dTime + 1e-5) continue;
            s_lstPendingDestroy.Remove(p);
            DestroyNow(p.obj);
        }
        s_lstObjects.RemoveAll(o => o.m_bDestroyed);
        s_lstBehaviours.RemoveAll(o => o.m_bDestroyed);
        s_lstColliders.RemoveAll(o => o.m_bDestroyed);
        s_lstCoroutines.RemoveAll(c => c.m_bDone || c.m_owner.m_bDestroyed);
        s_keysNow.Clear();
        s_touchNow = null;
        s_iFrame++;
        s_dTime += FRAME;
    }

    private static bool Runnable(MonoBehaviour mb) => !mb.m_bDestroyed && mb.m_bAwoken && mb.enabled && mb.m_go.activeInHierarchy;
    private static void RunStart(MonoBehaviour mb)
    {
        mb.m_bStarted = true;
        Call(mb, "Start", null, false);
    }
    private static void Run(MonoBehaviour mb, bool late)
    {
        if (!mb.m_bResolved)
        {
            mb.m_bResolved = true;
            mb.m_update = Delegate(mb, "Update");
            mb.m_lateUpdate = Delegate(mb, "LateUpdate");
        }
        try { (late ? mb.m_lateUpdate : mb.m_update)?.Invoke(); }
        catch (Exception e) { Debug.LogException(e); }
    }
    private static Action Delegate(MonoBehaviour mb, string name)
    {
        MethodInfo m = FindMethod(mb.GetType(), name, 0);
        // An Update or LateUpdate with a non-void return is silently never called here; Unity
        // reports that such a method cannot be a coroutine.
        return m != null && m.ReturnType == typeof(void) ? (Action)m.CreateDelegate(typeof(Action), mb) : null;
    }

    private static readonly Dictionary<(Type, string, int), MethodInfo> s_dicMethods = new();
    // The most derived method of that name and parameter count, any visibility.
    internal static MethodInfo FindMethod(Type type, string name, int paramCount)
    {
        if (s_dicMethods.TryGetValue((type, name, paramCount), out MethodInfo found)) return found;
        const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            found = Array.Find(t.GetMethods(F), m => m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition);
        return s_dicMethods[(type, name, paramCount)] = found;
    }

    // Calls a script's message method if it has one (a returned IEnumerator runs as a coroutine);
    // exceptions are logged. True if the method was found.
    internal static bool Call(MonoBehaviour mb, string name, object arg, bool hasArg)
    {
        Type t = mb.GetType();
        MethodInfo m = hasArg ? FindMethod(t, name, 1) ?? FindMethod(t, name, 0) : FindMethod(t, name, 0) ?? FindMethod(t, name, 1);
        if (m == null) return false;
        try
        {
            // Any message returning IEnumerator, Awake included, starts a coroutine here; Unity
            // runs Start that way but reports an error for Awake as a coroutine.
            if (m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null) is IEnumerator e && mb.m_go.activeInHierarchy) mb.StartCoroutine(e);
        }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        catch (Exception e) { Debug.LogException(e); }
        return true;
    }

    internal static void Register(GameObject go)
    {
        go.m_bHidden = false;
        s_lstObjects.Add(go);
        go.m_lstComp.ForEach(RegisterComponent);
        foreach (Transform child in go.m_transform.m_children) Register(child.m_go);
    }
    internal static void RegisterComponent(Component c)
    {
        if (c is MonoBehaviour mb) s_lstBehaviours.Add(mb);
        if (c is Collider col) s_lstColliders.Add(col);
    }

    // Awake once, then OnEnable if enabled; for a script whose object is active.
    internal static void Activate(MonoBehaviour mb)
    {
        if (!mb.m_bAwoken)
        {
            mb.m_bAwoken = true;
            Call(mb, "Awake", null, false);
        }
        if (mb.enabled && !mb.m_bOnEnabled && !mb.m_bDestroyed && mb.m_go.activeInHierarchy)
        {
            mb.m_bOnEnabled = true;
            Call(mb, "OnEnable", null, false);
        }
    }
    private static void Disable(MonoBehaviour mb)
    {
        if (!mb.m_bOnEnabled) return;
        mb.m_bOnEnabled = false;
        Call(mb, "OnDisable", null, false);
    }

    // After an object's active-in-hierarchy state changed: its scripts and those below wake, enable or disable.
    internal static void RefreshActive(GameObject go)
    {
        if (go.m_bDestroyed || go.m_bHidden) return;
        foreach (Component c in go.m_lstComp.ToArray())
        {
            if (!(c is MonoBehaviour mb) || mb.m_bDestroyed) continue;
            if (go.activeInHierarchy) Activate(mb);
            else { Disable(mb); StopCoroutines(mb); }
        }
        foreach (Transform child in go.m_transform.m_children.ToArray())
            if (child.m_go.m_bActive) RefreshActive(child.m_go);
    }

    internal static void StopCoroutines(MonoBehaviour mb) { foreach (Coroutine co in s_lstCoroutines) if (co.m_owner == mb) co.m_bDone = true; }

    internal static void SetDDOL(GameObject go, bool value)
    {
        go.m_bDDOL = value;
        foreach (Transform c in go.m_transform.m_children) SetDDOL(c.m_go, value);
    }

    // OnDisable and OnDestroy for the scripts (children too), then the objects compare equal to null.
    internal static void DestroyNow(Object o)
    {
        if (Object.IsNull(o)) return;
        if (o is GameObject go)
        {
            if (go.m_bHidden) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            Kill(go);
            go.m_transform.m_parent?.m_children.Remove(go.m_transform);
        }
        else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
        else if (o is Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Disable(mb);
                if (mb.m_bAwoken) Call(mb, "OnDestroy", null, false);
                StopCoroutines(mb);
            }
            c.m_go.m_lstComp.Remove(c);
            c.m_bDestroyed = true;
        }
        else o.m_bDestroyed = true;
    }
    private static void Kill(GameObject go)
    {
        Component[] comps = go.m_lstComp.ToArray();
        foreach (Component c in comps) if (c is MonoBehaviour mb) Disable(mb);
        foreach (Component c in comps) if (c is MonoBehaviour mb && mb.m_bAwoken) Call(mb, "OnDestroy", null, false);
        foreach (Component c in comps) if (c is MonoBehaviour mb) StopCoroutines(mb);
        foreach (Transform child in go.m_transform.m_children.ToArray()) Kill(child.m_go);
        go.m_bDestroyed = true;
        foreach (Component c in comps) c.m_bDestroyed = true;
    }

    internal static void ReplaceTransform(GameObject go, RectTransform rt)
    {
        Transform old = go.m_transform;
        (rt.m_go, rt.m_localPos, rt.m_localRot, rt.m_localScale, rt.m_parent, rt.m_children) =
            (go, old.m_localPos, old.m_localRot, old.m_localScale, old.m_parent, old.m_children);
        foreach (Transform c in rt.m_children) c.m_parent = rt;
        if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
        go.m_lstComp[0] = go.m_transform = rt;
        old.m_bDestroyed = true;
    }

    internal static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
    {
        if (!includeInactive && !go.ActiveChain) return;
        foreach (Component c in go.m_lstComp) if (!c.m_bDestroyed && c is T t) list.Add(t);
        foreach (Transform child in go.m_transform.m_children) Collect(child.m_go, includeInactive, list);
    }

    internal static IEnumerable<T> ActiveComponents<T>()
    {
        foreach (GameObject go in s_lstObjects.ToArray())
            if (go.activeInHierarchy)
                foreach (Component c in go.m_lstComp.ToArray())
                    if (!c.m_bDestroyed && c is T t) yield return t;
    }

    // ---- Instantiate: copy the hierarchy, then the serialized fields with references into it remapped ----

    internal static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3 pos, Quaternion rot)? pose)
    {
        if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
        if (original is Material mat) return new Material(mat);
        GameObject src = original as GameObject ?? (original as Component)?.m_go ?? throw new ArgumentException("Cannot instantiate a " + original.GetType().Name);
        Dictionary<object, object> map = new(ReferenceEqualityComparer.Instance);
        GameObject root = CloneTree(src, map);
        foreach (KeyValuePair<object, object> kv in map)
            if (kv.Key is Component c) CopyFields(c, kv.Value, map);
        root.name = src.name + "(Clone)";
        Transform rt = root.m_transform;
        if (parent != null) { rt.m_parent = parent; parent.m_children.Add(rt); }
        if (pose.HasValue) { rt.position = pose.Value.pos; rt.rotation = pose.Value.rot; }
        else if (parent == null ? src.m_transform.m_parent != null : worldSpace)
        {
            rt.position = src.m_transform.position;
            rt.rotation = src.m_transform.rotation;
        }
        Register(root);
        SetDDOL(root, parent != null && parent.root.m_go.m_bDDOL);
        RefreshActive(root);
        return original is GameObject ? root : (Object)map[original];
    }

    private static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
    {
        GameObject go = new(src.name, true) { tag = src.tag, layer = src.layer, m_bActive = src.m_bActive };
        map[src] = go;
        if (src.m_transform is RectTransform) ReplaceTransform(go, new RectTransform());
        map[src.m_transform] = go.m_transform;
        foreach (Component sc in src.m_lstComp)
        {
            if (sc is Transform || sc.m_bDestroyed) continue;
            Component c = (Component)Activator.CreateInstance(sc.GetType(), true);
            c.m_go = go;
            go.m_lstComp.Add(c);
            map[sc] = c;
        }
        foreach (Transform child in src.m_transform.m_children)
        {
            Transform ct = CloneTree(child.m_go, map).m_transform;
            ct.m_parent = go.m_transform;
            go.m_transform.m_children.Add(ct);
        }
        return go;
    }

    private static readonly Dictionary<Type, List<FieldInfo>> s_dicFields = new();
    internal static readonly HashSet<FieldInfo> s_viewFields = new();  // fields set by a view are serialized too
    internal static void AddViewField(FieldInfo f) { if (s_viewFields.Add(f)) s_dicFields.Clear(); }
    // What Unity would serialize: the engine components' own state, and the public
    // fields of scripts (and of [Serializable] classes) whose type Unity serializes.
    private static List<FieldInfo> SerializedFields(Type type)
    {
        if (s_dicFields.TryGetValue(type, out List<FieldInfo> list)) return list;
        list = new List<FieldInfo>();
        // SerializeField is not checked here, so Instantiate does not copy a private field marked
        // with it unless the field was registered through AddViewField; Unity copies such fields.
        for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType)
                    && (t.Assembly == typeof(Object).Assembly || f.IsPublic || s_viewFields.Contains(f)))
                    list.Add(f);
        return s_dicFields[type] = list;
    }
    private static bool Serializable(Type t)
    {
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
        if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
        if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
        if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
        return (t.IsValueType && t.Namespace == "UnityEngine") || (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly);
    }
    private static void CopyFields(object src, object dst, Dictionary<object, object> map)
    {
        foreach (FieldInfo f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
    }
    private static object CopyValue(object v, Dictionary<object, object> map)
    {
        switch (v)
        {
            case null: return null;
            case Object o: return map.TryGetValue(o, out object c) ? c : o;
            case string _: return v;
            case Array a:
                Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            case IList l:
                IList nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) nl.Add(CopyValue(e, map));
                return nl;
        }
        if (v.GetType().IsValueType) return v;
        object copy = Activator.CreateInstance(v.GetType(), true);
        CopyFields(v, copy, map);
        return copy;
    }
}
