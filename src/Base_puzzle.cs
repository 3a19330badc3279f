/// <summary>
/// Holds one SimpleSQL row keyed by id. Its info property returns the open column's text.
/// </summary>
public class Base_puzzle
{
	public Base_puzzle ()
	{}

	[SimpleSQL.PrimaryKey]
	public int id {get;set;}
	public int type {get;set;}
	public string open {get;set;}
	public string param {get;set;}
	public string award {get;set;}
	public int sort {get;set;}
	private string _info = string.Empty;
	public string info{get { return open; }}
}
