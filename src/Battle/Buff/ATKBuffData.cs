/*
 * Attack buff data. It adds its percentage value to ATKPercentage and its flat value to PATKAdd on
 * the controller. It picks the raised icon when either value is positive and the reduced icon
 * otherwise.
 */
using LitJson;
using UnityEngine;

namespace Battle.Buff
{
	public class ATKBuffData : PropertyBuffData
	{
		protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
		{
			buff.buffController.ATKPercentage += percentageValue;
		}

		protected override void ProcessAddValue(BaseBuff buff, float delTatime)
		{
			buff.buffController.PATKAdd += addValue;
		}

		public override void ResolveData(BaseBuff buff)
		{
			base.ResolveData(buff);
			if (percentageValue > 0 || addValue > 0)
			{
				buffIconPath = "Buff_Attack";
			}
			else
			{
				buffIconPath = "Buff_Attack_reduce";
			}
		}
	}
}
