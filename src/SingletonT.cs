/// <summary>
/// Singleton&lt;T&gt;.Instance is the one Singleton, whatever T names.
/// </summary>
public static class Singleton<T>
{
    public static global::Singleton Instance
    {
        get { return global::Singleton.Instance; }
    }
}
