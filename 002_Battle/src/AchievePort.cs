/// <summary>
/// Achievements: DataPort creates and resets it; nothing reads it yet.
/// </summary>
public class AchievePort
{
}
