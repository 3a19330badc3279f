/*
 * Holds two flags that the boss polls: Init marks the intro as ready and Remove marks it for
 * destruction.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.Analytics;

public class PharaohKing_init : MonoBehaviour
{
    [HideInInspector]
    public bool init;

    [HideInInspector]
    public bool remove;

    public void Init()
    {
        init = true;
    }

    public void Remove()
    {
        remove = true;
    }

}
