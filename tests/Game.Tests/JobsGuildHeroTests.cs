/*
 * Each test starts a MainCity, which the using block disposes at the end. The test drives the city
 * either with scripted lines passed to Type (call, type, touch, wait) or by calling a panel's
 * button handler directly. It then polls with Until until the screen dump or a data value changes,
 * and checks two things: the command LastCommand recorded under a server name, and the client
 * state in DataPort. Panel<T> and Text come from the static import of MainCity. The engine
 * collection keeps xUnit from running these tests in parallel with the other classes in that
 * collection.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MainCity;

/// <summary>
/// Applying from a guild's card, the members' activity tab, a hero's foster, a fitted god gem levelled, the
/// role's skill-point buy below its VIP level, the maid's high training at VIP 0, a title taken off, the
/// rankings' level tab. Each from the main city as its button calls it, ending in what the player sees and
/// what reached the game server.
/// </summary>
[Collection("engine")]
public class JobsGuildHeroTests
{
	/// <summary>
	/// Type runs these lines in order: the first opens the guild UI, and the wait gives it two
	/// steps to appear. The array is shared read-only by any test that needs the guild list.
	/// </summary>
	static readonly string[] Guilds = { "call MainController MainController.OnClickOpenUI GuildMain", "wait 2" };

	[Fact]
	public void GuildApplyInfo_AGuildThatReviewsRequests_SendsItsIdAndTheCardThenShowsApplied()
	{
		using (MainCity city = new MainCity())
		{
			city.Type(Guilds);
			// The guild id is typed into the list's search field before the search handler runs,
			// so the search looks up guild 304 and opens its apply card.
			city.Type("type MainController/m_ContainerMiddle/GuildList/txtID 304",
				"call MainController/m_ContainerMiddle/GuildList Guild_List.OnClickSearch", "wait 2");
			Guild_ApplyInfo card = Panel<Guild_ApplyInfo>();
			Assert.Equal("Apply", Text(card, "txtApply"));

			// The application only sends Guild.applyGuild. Because this guild reviews requests,
			// the card closes and the user's gid stays 0 instead of becoming 304.
			card.OnClickApply();
			city.Until(() => city.Screen().Contains("txtContent \"Application sent; the guild will review it\""), "the application tip");
			Assert.Equal(304, (int)city.LastCommand("Guild.applyGuild")["gid"]);
			Assert.Null(Panel<Guild_ApplyInfo>());
			Assert.Equal(0, DataPort.user.data.gid);

			// A second search for the same id reopens the card, whose button now reads Applied, so
			// the pending request is carried between searches.
			Panel<Guild_List>().OnClickSearch();
			city.Until(() => Panel<Guild_ApplyInfo>() != null, "the card again");
			Assert.Equal("Applied", Text(Panel<Guild_ApplyInfo>(), "txtApply"));
		}
	}

	[Fact]
	public void GuildMembersActivity_ListsByTodaysDevotionWithTheDaysActivitiesAgainstTheirTargets()
	{
		using (MainCity city = new MainCity())
		{
			// MakeGuild comes from JobsGuildMainTests; it leaves the player leading a new guild
			// with its main panel open.
			JobsGuildMainTests.MakeGuild(city);
			Panel<GuildMain>().OnClickFloorBtn("GuildMember");
			city.Until(() => Panel<Guild_Member>() != null && city.Screen().Contains("txt_name \"Brook   Lv.15\""), "the member list");

			Panel<Guild_Member>().OnClickActiv();
			// The activity tab rebuilds its rows; two frames give the new cells time to exist
			// before they are collected.
			city.Frames(2);
			// Only instantiated rows have names ending in (Clone), so the filter leaves out any
			// template cell under the same parent.
			Guild_MemberCell[] rows = Panel<Guild_Member>().GetComponentsInChildren<Guild_MemberCell>().Where(c => c.name.EndsWith("(Clone)")).ToArray();
			// Brook, with devotion 10 and every target met, is first; the other member's partial
			// counts (1/3 donations) are still on screen, which shows the ordering by devotion.
			Assert.Equal("Brook   Lv.15", Text(rows[0], "txt_name"));
			Assert.Equal("Devotion today 10", Text(rows[0], "txt_offer"));
			Assert.Equal("Sign in 1/1 Donate 3/3 Dice 5/5 Worship 1/1 Boss 2/2", Text(rows[0], "txt_info"));
			Assert.Contains("txt_info \"Sign in 0/1 Donate 1/3 Dice 0/5 Worship 0/1 Boss 0/2\"", city.Screen());
			// On the activity tab, a row's action buttons are hidden.
			Assert.False(rows[0].transform.Find("btnsCont").gameObject.activeSelf);
		}
	}

	[Fact]
	public void HeroFoster_WolfFromItsDetail_SendsWolfsPidAndMovesToTheNextStage()
	{
		using (MainCity city = new MainCity())
		{
			// The script opens the hero list, fires its before-show so the cells are built, opens
			// the card at index [1], and then opens that hero's foster panel from its property
			// controller.
			city.Type("call MainController MainController.OnClickOpenUI HeroPet", "wait 2",
				"call MainController/m_ContainerNormal/HeroPet HeroPetController.OnBeforeShowN", "wait 1",
				"call MainController/m_ContainerNormal/HeroPet/tbView/prefabCell(Clone)[1] HeroPetCard.OnClickCard", "wait 2",
				"call MainController/m_ContainerMiddle/HeroPetProperty/heroPetPropertyController HeroPetPropertyController.OnClickFoster", "wait 2");
			HeroFosterController foster = Panel<HeroFosterController>();
			Assert.Equal("1,000", Text(foster, "txtGold"));

			// Fostering sends Pet.Upgrow for pid 9501. The reply raises that pet's grow to 2 and
			// leaves 4000 gold, and the panel moves on to the stage that fosters at level 40.
			foster.OnFoster();
			city.Until(() => city.LastCommand("Pet.Upgrow") != null, "Pet.Upgrow");
			Assert.Equal(9501, (int)city.LastCommand("Pet.Upgrow")["pid"]);
			city.Until(() => city.Screen().Contains("txtLvLimit \"Fosters at level 40\""), "the next stage");
			Assert.Equal(2, DataPort.pet.GetUserPetPID(9501).grow);
			Assert.Equal(4000, DataPort.user.data.gold);
		}
	}

	[Fact]
	public void GodGemLevelUp_TheFittedRubyWithTwoInTheBag_SendsTheSlotAndHoldsTheGreaterRuby()
	{
		// The city is built with "player1" here, unlike the other tests.
		using (MainCity city = new MainCity("player1"))
		{
			// The god panel is a clone under the property panel; its path is reused for every
			// touch below.
			string god = "MainController/m_ContainerMiddle/HeroPetProperty/parentObj/heroPetGodControllerObj(Clone)";
			// The script opens the card at index [2], selects tab 3, and opens gem slot 0. It then
			// touches the first gem in the wear list and confirms with the front canvas's first
			// button.
			city.Type("call MainController MainController.OnClickOpenUI HeroPet", "wait 2",
				"call MainController/m_ContainerNormal/HeroPet HeroPetController.OnBeforeShowN", "wait 1",
				"call MainController/m_ContainerNormal/HeroPet/tbView/prefabCell(Clone)[2] HeroPetCard.OnClickCard", "wait 2",
				"call MainController/m_ContainerMiddle/HeroPetProperty HeroPetProperty.SelectTab 3", "wait 2",
				"call " + god + " HeroPetGodController.OnClickGemCell 0", "wait 1",
				"touch " + god + "/heroPetGodWearGem/tbView/prefabCell(Clone)/CommonCell(Clone) 0 0 0", "wait 1",
				"touch UIController/canvasFront/tipEquipStoneConfirm/btns0 0 0 0");
			// godGem entries are strings, so slots are matched by prefix; slot 0 starting with
			// 9401 means the ruby is fitted.
			city.Until(() => DataPort.pet.GetUserPetPID(9501).godGem[0].StartsWith("9401"), "the fitted ruby");
			// Touching the fitted stone opens the same confirm tip, which now offers Upgrade.
			city.Type("wait 1", "touch " + god + "/stoneObjs0/CommonCell(Clone) 0 0 0", "wait 1");
			Assert.Contains("txt \"Upgrade\"", city.Screen());

			// Confirming sends Gem.Lvup, which names the slot by godIndex and index together with
			// the pet's pid.
			city.Type("touch UIController/canvasFront/tipEquipStoneConfirm/btns0 0 0 0");
			city.Until(() => city.LastCommand("Gem.Lvup") != null, "Gem.Lvup");
			JsonData sent = city.LastCommand("Gem.Lvup");
			Assert.Equal(0, (int)sent["godIndex"]);
			Assert.Equal(0, (int)sent["index"]);
			Assert.Equal(9501, (int)sent["pid"]);
			// The slot's prefix moving from 9401 to 9402 is the client taking the reply.
			city.Until(() => DataPort.pet.GetUserPetPID(9501).godGem[0].StartsWith("9402"), "the greater ruby");

			city.Type("wait 1", "touch " + god + "/stoneObjs0/CommonCell(Clone) 0 0 0", "wait 1");
			Assert.Contains("txtName \"Greater ruby\"", city.Screen());
			// After the level-up the tip names the greater ruby and no longer offers Upgrade.
			Assert.DoesNotContain("txt \"Upgrade\"", city.Screen());
		}
	}

	[Fact]
	public void RoleSkillPointsBuy_BelowVip2_OnlyTheVipDialog_NothingSent()
	{
		using (MainCity city = new MainCity())
		{
			// The floor button tabBtns2 opens the role screen, and page 2 of HeroUpgrade_MainRole
			// holds the skill controller used below.
			city.Type("call MainController MainController.OnClickFloorBtn MainController/tabBtns2", "wait 3",
				"call MainController/m_ContainerNormal/HeroUpgradeMainRole HeroUpgrade_MainRole.SwitchPage 2", "wait 2");
			// Below VIP 2 the buy handler shows only a dialog that points to the VIP screen.
			Panel<HeroSkillControllerMainRole>().OnClickAddSkillStudyPoint();
			city.Until(() => city.Screen().Contains("txtContent \"Skill points can be bought from VIP 2\""), "the VIP dialog");
			Assert.Contains("txtEnter \"See VIP\"", city.Screen());

			// Entering the dialog opens the VIP screen at 0/100 progress. Skill.BuyNum is still
			// absent afterwards, so neither step sent a purchase.
			Panel<TipDialog>().OnClickEnter();
			city.Until(() => city.Screen().Contains("_vipProgressText \"0/100\""), "the VIP screen");
			Assert.Null(city.LastCommand("Skill.BuyNum"));
		}
	}

	[Fact]
	public void MaidHighTraining_AtVip0_TheHighRowAndItsButtonAreHidden()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("MaidLive2D");
			// The training buttons depend on the maid the page shows, so the test waits for currVo
			// as well as the instance.
			city.Until(() => PanelMaid.instance != null && PanelMaid.instance.currVo != null, "the maid's page");
			Maid.MaidTrainBtns train = PanelMaid.instance.GetComponentInChildren<Maid.MaidTrainBtns>();
			Assert.True(train.transform.Find("TrainLian/btnTrainLian").gameObject.activeInHierarchy);
			// At VIP 0 the high row itself is inactive, and its button is therefore also inactive
			// in the hierarchy.
			Assert.False(train.transform.Find("TrainHight").gameObject.activeSelf);
			Assert.False(train.transform.Find("TrainHight/btnTrainHight").gameObject.activeInHierarchy);
			Assert.Null(city.LastCommand("Maid.AddGoodWill"));
		}
	}

	[Fact]
	public void TitleDressDown_TheWornTitle_SendsEquipZeroAndOffersTheWearButtonAgain()
	{
		using (MainCity city = new MainCity())
		{
			// This is the title cell that the dress-up and dress-down handlers are called on.
			string cell = "MainController/m_ContainerTop/title/view/cellRes(Clone)";
			// The script opens the title UI, runs its after-enter step, switches to special
			// titles, and wears the first cell's title.
			city.Type("call MainController MainController.OnClickOpenUI title", "wait 1",
				"call MainController/m_ContainerTop/title TitleController.UIAfterEnterState",
				"call MainController/m_ContainerTop/title TitleController.OnClickBtnSpecialTitle", "wait 1",
				"call " + cell + " TitleMessageCell.OnClickDressUp");
			city.Until(() => city.Screen().Contains("dressDown [Button]"), "the worn title");
			Assert.Equal(1, DataPort.user.data.tid);

			// Taking the title off sends Title.EquipTitle with the same tid 1 and equip 0. The
			// user's tid returns to 0, and the cell swaps back to its dressUp button.
			city.Type("call " + cell + " TitleMessageCell.OnClickDressDown");
			city.Until(() => city.Screen().Contains("dressUp [Button]"), "the title taken off");
			JsonData sent = city.LastCommand("Title.EquipTitle");
			Assert.Equal(1, (int)sent["tid"]);
			Assert.Equal(0, (int)sent["equip"]);
			Assert.Equal(0, DataPort.user.data.tid);
		}
	}

	[Fact]
	public void RankingLevelTab_AsksTheLevelListAndShowsItWithTheOwnRank()
	{
		using (MainCity city = new MainCity())
		{
			city.Type("call MainController MainController.OnClickOpenUI Ranking", "wait 2");
			city.Until(() => city.Screen().Contains("txtName \"Rival\""), "the power list");
			// Opening the rankings first asks for the Fight list.
			Assert.Equal("Fight", (string)city.LastCommand("Ranking.getRanking")["type"]);

			// Tab 3 asks again with type Lv; the panel's own-rank text then reads 57.
			Panel<Rank.Ranking>().selectTab(3);
			city.Until(() => city.Screen().Contains("txtName \"Climber\""), "the level list");
			Assert.Equal("Lv", (string)city.LastCommand("Ranking.getRanking")["type"]);
			Assert.Contains("txtLv \"Lv.40\"", city.Screen());
			Assert.Equal("57", Text(Panel<Rank.Ranking>(), "txtRank"));
		}
	}
}
