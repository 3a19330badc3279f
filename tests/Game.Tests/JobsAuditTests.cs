using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Jobs of jobs-2/jobs-3 that no run had reached: the VIP level gift (as the account drifter, VIP 1, whose
/// Vip.GetVipPrize reply "Main.test.replies" keeps), ...
/// </summary>
[Collection("engine")]
public class JobsAuditTests
{
	[Fact]
	public void VipGift_TheLowestUnclaimedLevelIsClaimed_ThenThePanelMovesToTheNextLevel()
	{
		using (MainCity city = new MainCity("drifter"))
		{
			city.OpenUI("VIP");
			VipView view = Object.FindObjectOfType<VipView>();
			Button receive = view.transform.Find("m_ReceiveButton").GetComponent<Button>();
			Assert.True(receive.interactable);
			view.ReceiveButton();
			city.Until(() => DataPort.vip.userVipPower.isGet[0] == "1", "the claimed gift");
			city.Until(() => city.Screen().Contains("txtName \"Gold x1000\""), "the reward tip");
			Assert.Equal(1, (int)city.LastCommand("Vip.GetVipPrize")["pIndex"]);
			Assert.Contains("txtNum \"2,000\"", city.Screen());
			Assert.False(receive.interactable);
		}
	}
}
