using UnityEngine;

/// <summary>
/// A view that UICache can keep after it closes.
/// </summary>
public interface ICacheObj
{
    GameObject gameobj { get; }
    UICacheVo CacheVo { get; set; }
    int cacheTimeCurr { get; set; }
}
