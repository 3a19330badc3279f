/*
 * Checks the monster card screen in a fresh MainCity per test: buying stamina from the top bar,
 * the regain timer of the card copies, and the card list with a monster's info, its ways to get it
 * and the group bonuses. Handlers are called directly, labels are read by path with MainCity.Text,
 * and DataPort shows the state that the replies left. The regain test runs real frames against
 * Time.time to show the top bar holds its value for sixty seconds and updates before ninety-five.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The monster card screen's top bar: the stamina dialog, the card copies' regain; the monster's info,
/// how to get it, the card list and the group bonuses.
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
			// Confirming sends Main.addAction, and numAddAction counts the buy. The 120 stamina
			// bought takes the shown value from 80 to 200, above the cap of 100.
			dialog.GetComponent<TipDialog>().OnClickEnter();
			city.Until(() => city.Screen().Contains("txtName \"Stamina x120\""), "the stamina purchase's reward tip");
			Assert.NotNull(city.LastCommand("Main.addAction"));
			Assert.Equal(1, DataPort.user.data.numAddAction);
			Assert.Contains("txt_actionS \"200/100\"", city.Screen());

			// With the one daily buy spent, a second press offers raising VIP instead.
			Object.FindObjectOfType<MonsterCardTop>().ClickAddAction();
			city.Frames(5);
			Assert.Equal("No stamina buys left today: a higher VIP level allows more", Player.Find("UIViewManager/TipDialog/txtContent").GetComponent<Text>().text);
			Assert.Contains("\"Raise VIP\"", city.Screen());
		}
	}

	[Fact]
	public void MonsterCards_GroupBonusesAfterActivating_TheCardList_HillWolfsInfo_ItsMonsterStageWayTurnsTheCollectionToGreyHills()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("MonsterCard");
			MonsterCardMain main = Object.FindObjectOfType<MonsterCardMain>();
			// onClickLvUp on card 9601 activates its group; the wait needs Monster.upGroup and
			// exactly one active group in chapter 1.
			Object.FindObjectsOfType<MonsterCard.MonsterCard_Cell>().First(c => c.getVo() != null && c.getVo().dataVoCurr.id == 9601).onClickLvUp();
			city.Until(() => city.LastCommand("Monster.upGroup") != null && DataPort.monsterC.GetCopyBuyChapter(1).getActivBaseGroup().Count == 1, "the group activated");

			main.onClickProperty();
			city.Frames(5);
			MonsterGroupPro bonuses = Object.FindObjectOfType<MonsterGroupPro>();
			Assert.Equal("10", MainCity.Text(bonuses, "languageLabel2"));
			// The expected text holds a backslash followed by n, as they appear in the dump.
			Assert.Contains("txt_Right \"<color=#A95612>Sweep the normal stage of Green Woods</color>\\n\"", city.Screen());
			bonuses.onClickClose();

			main.onClickCard();
			city.Frames(5);
			MonsterCard.MonsterCardListCellChild hillWolf = Object.FindObjectsOfType<MonsterCard.MonsterCardListCellChild>().First(c => MainCity.Text(c, "txt_name") == "Hill Wolf");
			// Hill Wolf shows a held count of 0 before its info is opened.
			Assert.Equal("0", MainCity.Text(hillWolf, "txt_num"));
			hillWolf.onClick();
			city.Frames(5);
			MonsterInfo info = Object.FindObjectOfType<MonsterInfo>();
			Assert.Equal("Found in: Grey Hills", MainCity.Text(info, "txt_way"));

			info.onClickGetWay();
			city.Frames(5);
			// Of the three ways to get it, the Monster one is taken, and following it switches the
			// screen to chapter 2.
			GetWayTo.GetWayCellTo way = Object.FindObjectsOfType<GetWayTo.GetWayCellTo>().First(c => c.VO.gotoType == GetWayTo.GoToType.Monster);
			Assert.Equal(3, Object.FindObjectsOfType<GetWayTo.GetWayCellTo>().Length);
			way.onClickTo();
			city.Frames(5);
			Assert.Equal(2, main.CurrChapter);
			Assert.Contains("txt_title2 \"Grey Hills Collection\"", city.Screen());
			Assert.Contains("\"Chapter changed\"", city.Screen());
		}
	}

	[Fact]
	public void MonsterCards_TheTopBarAsksForTheRegainAtMostEvery90Seconds_ThenShowsTheCopyBackAndTheTimeToTheNext()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("MonsterCard");
			MonsterCardTop top = Object.FindObjectOfType<MonsterCardTop>();
			city.Until(() => MainCity.Text(top, "txt_cardP") == "1/5(00:00)", "the copies, their regain time passed");
			Assert.NotNull(city.LastCommand("Monster.regain"));

			// Frames run until sixty seconds of game time have passed; the label and the copy
			// count must stay as they were over that span.
			float start = Time.time;
			while (Time.time < start + 60)
				city.Frames(1);
			Assert.Equal("1/5(00:00)", MainCity.Text(top, "txt_cardP"));
			Assert.Equal(1, DataPort.monsterC.userInfo.copyNum);

			// The second copy shows with a green timer to the next one and must arrive between 60
			// and 95 seconds after start; ET then holds the value the reply set.
			city.Until(() => MainCity.Text(top, "txt_cardP").StartsWith("2/5<color=#9dff55>(2"), "the copy regained");
			Assert.True(Time.time - start > 60 && Time.time - start < 95);
			Assert.Equal(1700001800, DataPort.monsterC.userInfo.ET);
		}
	}
}
