/// <summary>
/// Two orientations: HORIZONTAL is 0 and VERTICAL is 1.
/// </summary>
public enum RiseAlignment
{
    HORIZONTAL,
    VERTICAL
}
