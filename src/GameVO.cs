using System.Collections.Generic;

/// <summary>
/// Global state of the game: the world server, the chosen zone, the server clock.
/// </summary>
public static class GameVO
{
    public enum GameStatus
    {
        OutGame,
        InWorld,
        OutWorld,
        InGame
    }

    public static GameStatus status = GameStatus.OutGame;

    // World server; the start's meta-data (SJSH_WorldIP, SJSH_WorldPort) sets them in Cover.Awake.
    public static string WorldIP = "127.0.0.1";
    public static int WorldPort;

    // Zone server chosen in World.enterZone.
    public static string IP = string.Empty;
    public static int Port;

    // Server ids the channel's own charge is open on.
    public static Dictionary<string, int> channelC = new Dictionary<string, int>();

    public static long TIME_SERVER_TIMESTAMP;
    public static long LAST_NETWORK_LATENCY;

    // 1 test, 2 product
    public static int env = 1;

    public static void setEnv(int e)
    {
        env = e;
    }
}
