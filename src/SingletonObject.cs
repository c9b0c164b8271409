using UnityEngine;

/// <summary>
/// MonoBehaviour counterpart of Singleton: Instance is the T in the scene, else a new GameObject
/// named after T that is kept across scene loads.
/// </summary>
public class SingletonObject<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so it is looked up again.
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<T>();
                if (mInstance == null)
                {
                    GameObject obj = new GameObject(typeof(T).Name);
                    mInstance = obj.AddComponent<T>();
                    DontDestroyOnLoad(obj);
                }
            }
            return mInstance;
        }
    }
}
