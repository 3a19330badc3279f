using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class Jobs1bTests
{
	[Fact]
	public void FirstRecharge_AToppedUpPlayerClaimsTheGift_TheRewardTipListsIt()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("FirstRecharge");
			Assert.Contains("txt_btnName \"Claim\"", city.Screen());

			UnityEngine.Object.FindObjectOfType<FirstRecharge>().OnClickRecharge();
			city.Until(() => city.LastCommand("Recharge.GetFirstChargeAwards") != null, "Recharge.GetFirstChargeAwards");
			city.Until(() => city.Screen().Contains("txtName \"Gold x10000\""), "the reward tip");
			Assert.Contains("txtName \"Exp bottle x5\"", city.Screen());
			Assert.True(DataPort.user.data.getFirst);
		}
	}
}
