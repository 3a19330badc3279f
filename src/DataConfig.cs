/// <summary>
/// Names the data side of the game depends on.
/// </summary>
public static class DataConfig
{
    // The first scene: the cover, which also holds the login.
    public const string coverName = "Cover";
}
