/*
 * Property buff that creates AtkSpeedBuffData for its entries.
 */
namespace Battle.Buff
{
	public class AtkSpeedBuff : PropertyBuff
	{

		protected override BaseBuffData CreateBuffData()
		{
			return new AtkSpeedBuffData();
		}
	}
}
