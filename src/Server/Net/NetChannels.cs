using Server.Objects;

namespace Server.Net
{
    /// <summary>
    /// The links the client keeps; link carries the world and the game server's messages.
    /// </summary>
    public static class NetChannels
    {
        public static NetChannel link = new NetChannel();
    }
}
