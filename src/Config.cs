/// <summary>
/// Compile-time settings for the socket server endpoint, the game id and an sdk flag.
/// </summary>
public class Config{
	
	public  const string socketserver = "203.0.113.10";
	
	public  const int socketport = 9020;
	
	public  const string socketgameid="1001";

	public const int sdk = 0;
}
