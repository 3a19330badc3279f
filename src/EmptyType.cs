/// <summary>
/// 镂空形状
/// </summary>
public enum EmptyType
{
    Empty,
    Circle,
    Rect,
}
