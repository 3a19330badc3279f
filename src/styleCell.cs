/// <summary>
/// A row that can stand as a reward icon: Function2UI reads and prefixes its urlPic.
/// </summary>
public interface styleCell
{
	string urlPic { get; set; }
}
