/*
 * Gives any class with a parameterless constructor one shared instance. The instance is created
 * lazily on first access inside a lock, so concurrent first calls build it only once.
 */
using UnityEngine;

public class SingletonNoMono <T>
where T:new()
{
    private static T mInstance = default(T);
    private static object _lock = new object();
    public static T Instance
    {
        get
        {
            lock (_lock)
            {
                if (mInstance == null)
                {
                    mInstance = new T();
                }
            }
            return mInstance;
        }
    }
}
