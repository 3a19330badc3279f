using UnityEngine;
/// <summary>
/// Destroy((GameObject) gameObject, (float) 2);
/// </summary>
public class Destroy : MonoBehaviour
{
    public float lifetime = 2;

    private void Awake()
    {
        // The timer starts in Awake, so changing lifetime after instantiation has no effect.
        Destroy(gameObject, lifetime);
    }
}
