/// <summary>
/// Names the local database's side of Singleton&lt;T&gt; (Singleton&lt;SimpleSqlite&gt;.Instance.DBH).
/// </summary>
public class SimpleSqlite
{
}
