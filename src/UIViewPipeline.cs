using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Passes arbitrary data to UI views by name through one scene object. The static Add, Remove and
/// Get forward to the instance property, which on first use finds an existing component or creates
/// a new GameObject for it. Destroying the object clears all stored data.
/// </summary>
public class UIViewPipeline : MonoBehaviour
{
    #region singleton
    static UIViewPipeline _instance = null;
    public static UIViewPipeline instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (UIViewPipeline)FindObjectOfType(typeof(UIViewPipeline));
                if (_instance == null)
                {
                    _instance = new GameObject("UIViewPipeline").AddComponent<UIViewPipeline>();
                }
            }
            return _instance;
        }
    }

    public static bool IsDestroy()
    {
        // Also true before anything has touched instance, because _instance is only filled lazily.
        return _instance == null;
    }

    void OnDestroy()
    {
        pipeline.Clear();
        _instance = null;
    }
    #endregion
    [SerializeField]
    private Dictionary<string, object> pipeline = new Dictionary<string, object>();

    public static void Add( string viewName, object data )
    {
        instance._Add( viewName , data );
    }
    public void _Add( string viewName , object data)
    {
        // Indexer assignment, so repeated Adds for one name keep only the latest data.
        pipeline[viewName] = data;
    }

    public static void Remove( string viewName )
    {
        instance._Remove( viewName );
    }
    public void _Remove(string viewName)
    {
        if(pipeline.ContainsKey(viewName))
        {
            pipeline.Remove( viewName );

            Debug.Log( "pipeline count:" + pipeline.Count + " call:" + viewName );
        }
    }
    public static object Get( string viewName , bool clear = false )
    {
        return instance._Get( viewName , clear );
    }
    public object _Get(string viewName, bool clear = false)
    {
        if (pipeline.ContainsKey(viewName))
        {
            // A stored null looks the same to callers as a missing name.
            object ret = pipeline[viewName];
            if(clear)
            {
                // With clear set, the entry is read once and then dropped, so a second Get returns
                // null.
                pipeline.Remove(viewName);
            }
            return ret;
        }
        return null;
    }
}
