using UnityEngine;

/// <summary>
/// The finger and circle copied onto a hint's target. It belongs to one step of the open WeakTip
/// and removes itself once that tip is gone or shows another step.
/// </summary>
public class WeakFingTipEff : MonoBehaviour
{
    private int stepIndex = -1;

    /// <summary>
    /// step: index of the step this copy marks.
    /// </summary>
    public void setVo(int step)
    {
        stepIndex = step;
    }

    void Update()
    {
        if (stepIndex < 0)
        {
            return;
        }
        if (!WeakTip.instances || WeakTip.instances.CurrStep - 1 != stepIndex)
        {
            Destroy(gameObject);
        }
    }
}
