/// <summary>
/// Ids of rows that the code names directly: the main roles of base_pet, the items of base_item
/// used by equipment and heroes, and the text colour of each quality.
/// </summary>
public static class BaseIDSet
{
	public static int[] MAIN_ROLE = new int[] { 1001, 1002, 1003 };

	public static int[] ITEM_EXP_BOTTLE = new int[] { 2001, 2002, 2003, 2004 };

	public static int[] ITEM_EQUIP_REFINE_DUST = new int[] { 2101, 2102, 2103, 2104 };

	public static int[] ITEM_LUCKY_PAPER = new int[] { 2201, 2202, 2203, 2204 };

	/// <summary>
	/// Indexed by quality (0 unused): white, green, blue, purple, orange, red.
	/// </summary>
	public static string[] COLOR = new string[] { "ffffff", "ffffff", "00ff00", "0096ff", "c800ff", "ff9600", "ff0000" };

	public static int IndexOfID(int[] ids, int id)
	{
		return System.Array.IndexOf(ids, id);
	}
}
