/// <summary>
/// Settings kept for the session: the password last used to log in, register or bind, held in
/// memory whether or not the keep-password preference stores it.
/// </summary>
public static class Options
{
    public static string pwInit = string.Empty;
}
