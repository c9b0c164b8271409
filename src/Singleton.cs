/*
 * Creates the single shared T lazily on the first read of Instance, under a lock so that
 * simultaneous first reads still create only one.
 */
using UnityEngine;

public class Singleton<T> where T : class, new()
{
    private static object _lock = new object();
    private static T _instance;

    public static T Instance
    {
        get
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }
    }
}
