// Stand-in for Unity (UnityEngine.Events): actions and events with runtime listeners.
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();
public delegate void UnityAction<T0>(T0 arg0);
public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

public class UnityEvent
{
    private readonly List<UnityAction> m_lst = new();
    public void AddListener(UnityAction call) => m_lst.Add(call);
    public void RemoveListener(UnityAction call) => m_lst.Remove(call);
    public void RemoveAllListeners() => m_lst.Clear();
    public void Invoke() { foreach (UnityAction a in m_lst.ToArray()) a(); }
}

public class UnityEvent<T0>
{
    private readonly List<UnityAction<T0>> m_lst = new();
    public void AddListener(UnityAction<T0> call) => m_lst.Add(call);
    public void RemoveListener(UnityAction<T0> call) => m_lst.Remove(call);
    public void RemoveAllListeners() => m_lst.Clear();
    public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in m_lst.ToArray()) a(arg0); }
}
