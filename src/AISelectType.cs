/// <summary>
/// AI 选择方式
/// </summary>
public enum AISelectType
{
    Loop,
    RandomWeight,
}
