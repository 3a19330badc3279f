using UnityEngine;

/// <summary>
/// 单例基类: the instance is the component whose Awake ran last; I makes one on a new object
/// when there is none.
/// </summary>
public abstract class BaseISingleton<T> : MonoBehaviour where T : BaseISingleton<T>
{
    private static T instance;

    public static T I
    {
        get
        {
            if (instance == null)
            {
                CreateInstance();
            }
            return instance;
        }
    }

    public static bool valid
    {
        get { return instance != null; }
    }

    public static bool IsValid()
    {
        return instance != null;
    }

    public static T CreateInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject(typeof(T).Name);
            // Awake runs inside AddComponent and sets instance.
            T t = go.AddComponent<T>();
            if (instance == null) instance = t;
        }
        return instance;
    }

    /// <summary>
    /// As CreateInstance(), and keeps the object across scene loads when dontDestroyOnLoad is set.
    /// </summary>
    public static T CreateInstance(bool dontDestroyOnLoad)
    {
        T t = CreateInstance();
        if (dontDestroyOnLoad)
        {
            DontDestroyOnLoad(t.gameObject);
        }
        return t;
    }

    protected virtual void Awake()
    {
        instance = this as T;
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
