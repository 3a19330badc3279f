/// <summary>
/// Plain record of one game data row: a name and keyValue with data text, its dataFormat and info.
/// </summary>
public class Base_game_data
{
    public Base_game_data() {}
    public int id { get; set; }
    public string name { get; set; }
    public string keyValue { get; set; }
    public string data { get; set; }
    public string dataFormat { get; set; }
    public string info { get; set; }	
}
