/*
 * Keeps one loader mark reachable through Instance. A copy placed in the scene registers itself in
 * Awake; otherwise the getter builds a persistent object. SetLoaderUIShowHide toggles content.
 */
using UnityEngine;

/// <summary>
/// The small loading mark shown while the game waits on the server.
/// </summary>
public class LoaderUI : MonoBehaviour
{
    static LoaderUI instance = null;

    public static LoaderUI Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("LoaderUI", typeof(RectTransform)).AddComponent<LoaderUI>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public GameObject content;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        // Only the registered copy clears the field, so destroying a second copy leaves the
        // current one reachable.
        if (instance == this)
        {
            instance = null;
        }
    }

    public void SetLoaderUIShowHide(bool isShow)
    {
        content.SetActive(isShow);
    }
}
