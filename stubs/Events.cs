// Stand-in for Unity (UnityEngine.Events): actions and events with runtime listeners.
namespace UnityEngine.Events;

public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
