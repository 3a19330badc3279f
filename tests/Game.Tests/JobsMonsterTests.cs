using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The monster card screen's top bar: the stamina dialog (jobs-1.md L6), the card copies' regain
/// (jobs-2.md L8); the monster's info, how to get it, the card list and the group bonuses (jobs-2.md L7).
/// </summary>
[Collection("engine")]
public class JobsMonsterTests
{
	[Fact]
	public void StaminaDialog_TheMonsterCardTopBarAsksThePriceAndBuys_ThenOffersVip()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("MonsterCard");
			Object.FindObjectOfType<MonsterCardTop>().ClickAddAction();
			city.Frames(5);
			Transform dialog = Player.Find("UIViewManager/TipDialog").transform;
			Assert.Equal("Spend 50 spar for 120 stamina? (VIP 0: 1 buys left today)", dialog.Find("txtContent").GetComponent<Text>().text);
			dialog.GetComponent<TipDialog>().OnClickEnter();
			city.Until(() => city.Screen().Contains("txtName \"Stamina x120\""), "the stamina purchase's reward tip");
			Assert.NotNull(city.LastCommand("Main.addAction"));
			Assert.Equal(1, DataPort.user.data.numAddAction);
			Assert.Contains("txt_actionS \"200/100\"", city.Screen());

			Object.FindObjectOfType<MonsterCardTop>().ClickAddAction();
			city.Frames(5);
			Assert.Equal("42004", Player.Find("UIViewManager/TipDialog/txtContent").GetComponent<Text>().text);
			Assert.Contains("\"Raise VIP\"", city.Screen());
		}
	}
}
