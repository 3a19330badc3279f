/*
 * Property buff that creates ATKBuffData for its entries.
 */
namespace Battle.Buff
{
	public class ATKBuff : PropertyBuff
	{

		protected override BaseBuffData CreateBuffData()
		{
			return new ATKBuffData();
		}
	}
}
