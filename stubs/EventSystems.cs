// Stand-in for Unity (UnityEngine.EventSystems): pointer events sent to handler components.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems;

public class UIBehaviour : MonoBehaviour { }

// current is the one last enabled. No graphics raycasting: RaycastAll finds nothing.
public class EventSystem : UIBehaviour
{
    public static EventSystem current { get; set; }
    private void OnEnable() => current = this;
    private void OnDisable() { if (current == this) current = null; }
    public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();
}

public class BaseEventData
{
    /// <summary>
    /// The event system passed in is dropped here; Unity's BaseEventData keeps it for its module
    /// and selection members.
    /// </summary>
    public BaseEventData(EventSystem eventSystem) { }
}

public class PointerEventData : BaseEventData
{
    public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    /// <summary>
    /// Position is the only pointer data in this stub; Unity's PointerEventData also carries the
    /// button, the pressed object, the delta and more.
    /// </summary>
    public Vector2 position;
}

public struct RaycastResult { }

public interface IEventSystemHandler { }
public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

// Sends an event to the active, enabled handlers on an object; handler exceptions are logged.
public static class ExecuteEvents
{
    public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
    public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown((PointerEventData)d);
    public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp((PointerEventData)d);
    public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);

    private static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
    {
        List<T> l = new();
        if (go != null && go.activeInHierarchy)
            foreach (Component c in go.m_lstComp.ToArray())
                if (c is T h && !c.m_bDestroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)) l.Add(h);
        return l;
    }
    public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
    {
        List<T> l = Handlers<T>(target);
        foreach (T h in l)
            try { functor(h, eventData); } catch (Exception e) { Debug.LogException(e); }
        return l.Count > 0;
    }
    // The object or nearest parent that handles T.
    public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
    {
        for (Transform t = root?.transform; t != null; t = t.parent)
            if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
        return null;
    }
    public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
    {
        GameObject go = GetEventHandler<T>(root);
        if (go != null) Execute(go, eventData, functor);
        return go;
    }
}
