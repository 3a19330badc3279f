/// <summary>
/// Names the notice and note code borrows for its message and game-type records.
/// </summary>
public class GNet
{
    public class Msg
    {
    }

    public class GameType
    {
    }
}
