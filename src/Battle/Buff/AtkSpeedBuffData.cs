/*
 * Attack-speed buff data that adds its percentage and flat values to the controller's speed
 * totals. The icon is the raised one when either value is positive. For example, a percentage of
 * -0.2 with a flat value of 0 gives the reduced icon.
 */
using LitJson;
using UnityEngine;

namespace Battle.Buff
{
	public class AtkSpeedBuffData : PropertyBuffData
	{
		protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
		{
			buff.buffController.ATKSpeedPercentage += percentageValue;
		}

		protected override void ProcessAddValue(BaseBuff buff, float delTatime)
		{
			buff.buffController.ATKSpeedAdd += addValue;
		}

		public override void ResolveData(BaseBuff buff)
		{
			base.ResolveData(buff);
		    if (percentageValue > 0 || addValue > 0)
		    {
		        buffIconPath = "Buff_Speed";
		    }
		    else
		    {
                buffIconPath = "Buff_Speed_reduce";
		    }
		    
		}
	}
}
