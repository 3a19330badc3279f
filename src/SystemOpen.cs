/*
 * Opens panels from Resources prefabs under a given parent. SelectType keeps one panel open at a
 * time by destroying the previous one. It caches prefabs by path in obj until cleanObj clears the
 * cache. createObj instantiates without caching or tracking.
 */
using System.Collections.Generic;
using UnityEngine;

public class SystemOpen 
{
    public static GameObject currOpen; //当前开启的界面

    public static Dictionary<string, GameObject> obj = new Dictionary<string, GameObject>();
    public static GameObject SelectType(string type,GameObject objParent)
    {
		if (currOpen) {
			GameObject.Destroy(currOpen);
		}
		// Each path is loaded once, and later calls reuse the cached prefab.
		if (!obj.ContainsKey(type)) {
            obj[type] = Resources.Load<GameObject>(type);
		}
        GameObject obj1 = GameObject.Instantiate(obj[type]);
        obj1.transform.SetParent(objParent.transform, false);
        currOpen = obj1;
        return obj1;
    }
    public static void createObj(string type, GameObject objParent)
    {
        GameObject obj1 = GameObject.Instantiate(Resources.Load<GameObject>(type));
        obj1.transform.SetParent(objParent.transform, false);
        obj1 = null;
    }
    public static void cleanObj()
    {
        obj.Clear();
    }
}
