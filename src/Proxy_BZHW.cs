using UnityEngine;

/// <summary>
/// Motion player of the maid model on screen (the last one made is modelSingel): plays a motion
/// by name on the model's Animator.
/// </summary>
public class Proxy_BZHW : MonoBehaviour
{
    public static Proxy_BZHW modelSingel;

    private Animator animator;

    void Awake()
    {
        modelSingel = this;
        animator = GetComponentInChildren<Animator>();
    }

    /// <summary>
    /// The motion of the maid coming back out on screen.
    /// </summary>
    public void playOut()
    {
        PlayBuyAction("out");
    }

    public void PlayBuyAction(string motion)
    {
        if (animator != null)
        {
            animator.Play(motion);
        }
    }

    void OnDestroy()
    {
        if (modelSingel == this)
        {
            modelSingel = null;
        }
    }
}
