/// <summary>
/// Names the game-state side of Singleton&lt;T&gt; (Singleton&lt;Model&gt;.Instance.curServerTime).
/// </summary>
public class Model
{
}
