using UnityEngine;

/// <summary>
/// Returns its object to the pool after delayTime seconds, then removes itself so the next spawn
/// can add a fresh one.
/// </summary>
public class ObjectDestroyInPool : MonoBehaviour
{
    public float delayTime;

    private float time;

    void Update()
    {
        time += Time.deltaTime;
        if (time >= delayTime)
        {
            Destroy(this);
            ObjectPoolManager.Unspawn(gameObject);
        }
    }
}
