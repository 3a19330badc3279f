/*
 * SetCombo either extends the hit chain or restarts it at one, and maxCombo keeps the longest
 * chain seen.
 */
using UnityEngine;

/// <summary>
/// 连击数：间隔不超过 COMBO_TIME 的命中累加
/// </summary>
public class InGameComboManager : BaseISingleton<InGameComboManager>
{
    public const float COMBO_TIME = 2f;

    public int combo { get; private set; }
    public int maxCombo { get; private set; }
    private float lastTime = float.NegativeInfinity;

    public void SetCombo()
    {
        // lastTime starts at negative infinity, so the first hit always restarts. Hits at 1.0 and
        // 2.5 give 2; a third hit at 5.0 gives 1.
        if (Time.time - lastTime > COMBO_TIME)
            combo = 0;
        combo++;
        lastTime = Time.time;
        if (combo > maxCombo)
            maxCombo = combo;
    }
}
