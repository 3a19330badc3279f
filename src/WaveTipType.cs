/// <summary>
/// 波次提示
/// </summary>
public enum WaveTipType
{
    Next,
    Warning,
    Sneak,
}
