/// <summary>
/// Same two values as RiseAlignment, but a separate type needing a cast.
/// </summary>
public enum RiseAlignmentStar
{
    HORIZONTAL,
    VERTICAL
}
