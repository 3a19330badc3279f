using System;

/// <summary>
/// Describes a view's class: its view name, kind, layer, caching and the path of its prefab.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ViewConfigAttribute : Attribute
{
    public string viewName;
    public ViewType viewType;
    public ViewPriority priority;
    public bool isCache;
    public int cacheTime;
    public string prefabPath;

    public ViewConfigAttribute(string viewName, ViewType viewType, ViewPriority priority, bool isCache, int cacheTime, string prefabPath)
    {
        this.viewName = viewName;
        this.viewType = viewType;
        this.priority = priority;
        this.isCache = isCache;
        this.cacheTime = cacheTime;
        this.prefabPath = prefabPath;
    }
}
