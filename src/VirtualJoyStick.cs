using UnityEngine;

/// <summary>
/// The fight's touch pad; the player's own role listens to its SkillLauncher.
/// </summary>
public class VirtualJoyStick : MonoBehaviour
{
    public static VirtualJoyStick I;

    public SkillLauncher SkillLauncher;

    void Awake()
    {
        I = this;
        if (SkillLauncher == null)
            SkillLauncher = GetComponentInChildren<SkillLauncher>();
    }

    void OnDestroy()
    {
        if (I == this)
            I = null;
    }
}
