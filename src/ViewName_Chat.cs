/// <summary>
/// View names of the chat screens.
/// </summary>
public static class ViewName_Chat
{
    public const string Chat = "Chat";
}
