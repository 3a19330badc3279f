/// <summary>
/// Two values naming a horizontal or a vertical arrangement.
/// </summary>
public enum StarAlignment
{
    HORIZONTAL,
    VERTICAL
}
