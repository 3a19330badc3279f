/*
 * Shows and hides one loading overlay. Show creates the overlay from the town/ui bundle under a
 * given parent, and it loads and caches the prefab on first use. Hide destroys the live instance.
 * The instance registers itself in Awake, so calling Show while one exists does nothing.
 */
using UnityEngine;

public class LoaderController : MonoBehaviour {

    /// <summary>
    /// Cached prefab, shared across all Show calls once the first asynchronous load returns.
    /// </summary>
    static GameObject res;

    public static LoaderController instance = null;
    void Awake()
    {
        instance = this;

        print("AwakeLoad");
    }

    // Use this for initialization
    void Start () {
        
    }

    static bool isDestroy;

    public static void Show(Transform _parent, System.Action loadAfter = null)
    {
        if (instance)
            return;

        // Hide sets this flag. If Hide runs before the first load finishes, the callback still
        // caches the prefab but creates no overlay and does not call loadAfter.
        isDestroy = false;

        if (res == null)
        {            
            AppLoad.LoadAsset("town/ui", UIViewName.LOADER, () =>
            {
                res = LoadManager.GetBundleAsset<GameObject>("town/ui", UIViewName.LOADER);

                // The instance check also stops a second overlay when an earlier Show created one
                // while this load was pending.
                if (isDestroy || instance) return;

                GameObject loaderGameObject = GameObject.Instantiate<GameObject>(res);
                loaderGameObject.transform.SetParent(_parent, false);
                if (loadAfter != null) loadAfter();
                print("创建Load");
            });
        }
        else {

            GameObject loaderGameObject = GameObject.Instantiate<GameObject>(res);
            loaderGameObject.transform.SetParent(_parent, false);
            if (loadAfter != null) loadAfter();
            print("SSS创建Load");
        }
    }

    public static void Hide()
    {
        isDestroy = true;
        if (instance == null)
            return;
        print("ddd销毁Load");
        // The instance field is cleared only by OnDestroy, which runs after this call.
        Destroy(instance.gameObject);
    }

    void OnDestroy()
    {

        print("销毁Load");
        instance = null;
    }
  
}
