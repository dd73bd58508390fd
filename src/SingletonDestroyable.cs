/*
 * Generic MonoBehaviour singleton that is found or created on first access and released when
 * destroyed. Accessing it after application quit returns whatever is stored, even if null, and
 * never creates a new object.
 */
using UnityEngine;
public class SingletonDestroyable<T>: MonoBehaviour where T : SingletonDestroyable<T>
{
    /// <summary>
    /// Set in OnApplicationQuit so that accessing the instance during shutdown does not spawn a new
    /// GameObject.
    /// </summary>
    private static bool IsShutDown;

    protected static SingletonDestroyable<T> mInstance
    {
        get
        {
            if (_mInstance == null && !IsShutDown)
            {
                // On first access, exactly one scene instance is adopted and its GameObject is
                // renamed after T. Duplicates are all destroyed, and a fresh object is created
                // instead.
                T[] ts = FindObjectsOfType(typeof (T)) as T[];
                if (ts.Length != 0)
                {
                    if (ts.Length == 1)
                    {
                        _mInstance = ts[0];
                        _mInstance.gameObject.name = typeof(T).Name;
                        return _mInstance;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("You have more than one " + typeof(T).Name +
                                                   " in the scene. You only need 1, it's a singleton!");
                        foreach (T duplicate in ts)
                            Destroy(duplicate.gameObject);
                    }
                }
                _mInstance = new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
            }
            return _mInstance;
        }
        set
        {
            // Anything that is not a T is stored as null.
            _mInstance = value as T;
        }
    }

    private void OnApplicationQuit()
    {
        IsShutDown = true;
    }

    private static T _mInstance;

    protected virtual void OnDestroy()
    {
        // Only the registered instance clears the reference, so destroying a stray duplicate
        // leaves the singleton intact.
        if (_mInstance == this)
        {
            mInstance = null;
            _mInstance = null;
        }
    }
}
