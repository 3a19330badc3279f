using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Gear jobs from the main city: gems merged and upgraded, gear levelled, refine ranks broken through,
/// the god rank and rune tier, the formation and the hero shards. Each panel opens as its main-city
/// button opens it; what its buttons call sends the command and shows the result.
/// </summary>
[Collection("engine")]
public class JobsGearTests
{
	static void Tap(Transform t)
	{
		t.GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData(null));
	}

	/// <summary>The gem bag of the player1 account (Main.test.accounts "10001" in gameserver.json): three rubies.</summary>
	static void ThreeRubies()
	{
		DataPort.gem.Load(JsonMapper.ToObject("[{\"id\":1,\"uid\":10001,\"gid\":9401,\"num\":3}]"));
	}

	/// <summary>The gold of the player1 account (Main.test.accounts "10001" in gameserver.json), or Main.test's own.</summary>
	static void Gold(int gold)
	{
		DataPort.user.Load(JsonMapper.ToObject("{\"gold\":" + gold + "}"));
	}

	static string Text(Component panel, string path)
	{
		return panel.transform.Find(path).GetComponent<Text>().text;
	}

	[Fact]
	public void EquipGemsMerge_ALoneSapphireIsRefused_ThreeRubiesMakeAGreaterRuby()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("EquipsStone");
			EquipStoneController stones = Object.FindObjectOfType<EquipStoneController>();
			stones.OnClickOneComposeEquipStone();
			city.Until(() => city.Screen().Contains("txtContent \"No gem has three of a kind to merge\""), "the tip");
			Assert.Null(city.LastCommand("Gem.Composite"));

			ThreeRubies();
			stones.OnClickOneComposeEquipStone();
			city.Until(() => city.LastCommand("Gem.Composite") != null, "Gem.Composite");
			Assert.Equal(1, (int)city.LastCommand("Gem.Composite")["type"]);
			city.Until(() => DataPort.gem.GetUserGemByGid(9402) != null, "the greater ruby");
			Assert.Null(DataPort.gem.GetUserGemByGid(9401));
			city.Frames(2);
			Tap(stones.transform.Find("equipStoneBagController/tbView/prefabCell(Clone)/commonCell"));
			city.Frames(2);
			Assert.Contains("txtName \"Greater ruby\"", city.Screen());
		}
	}

	[Fact]
	public void EquipGemsUpgrade_TwoRubiesMoreMakeTheRobesRubyAGreaterOne()
	{
		using (MainCity city = new MainCity())
		{
			ThreeRubies();
			city.OpenUI("EquipsStone");
			EquipStoneController stones = Object.FindObjectOfType<EquipStoneController>();
			Tap(stones.transform.Find("equipsTrans2/CommonCell(Clone)"));
			Tap(stones.transform.Find("equipStoneSlotCell0"));
			city.Frames(2);
			Assert.Contains("txt \"Upgrade\"", city.Screen());
			Tap(Object.FindObjectOfType<TipEquipStoneConfirmController>().transform.Find("btns0"));
			city.Until(() => city.LastCommand("Gem.Lvup") != null, "Gem.Lvup");
			Assert.Equal(5, (int)city.LastCommand("Gem.Lvup")["equipid"]);
			Assert.Equal(9401, (int)city.LastCommand("Gem.Lvup")["gid"]);
			Assert.Equal(0, (int)city.LastCommand("Gem.Lvup")["index"]);
			city.Until(() => DataPort.equip.queue[5].gem == "9402", "the greater ruby in the robe");
			Assert.Equal(1, DataPort.gem.GetUserGemByGid(9401).num);
			city.Frames(2);
			Assert.Null(Object.FindObjectOfType<TipEquipStoneConfirmController>());
		}
	}

	[Fact]
	public void EquipLevelUp_FiftyGoldIsShort_TheBootsRiseToL4()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Hero");
			HeroController hero = Object.FindObjectOfType<HeroController>();
			Tap(hero.transform.Find("equipsTrans3/CommonCell(Clone)"));
			city.Frames(10);
			EquipUpgradeController panel = Object.FindObjectOfType<EquipUpgradeController>();
			Assert.Equal("100", Text(panel, "txtGoldLvUp"));

			Gold(50);
			panel.OnEquipLvUpClick(1);
			city.Until(() => city.Screen().Contains("txtContent \"Not enough gold\""), "the gold tip");
			Assert.Null(city.LastCommand("Equip.EquipLvUp"));

			Gold(5000);
			panel.OnEquipLvUpClick(1);
			city.Until(() => city.LastCommand("Equip.EquipLvUp") != null, "Equip.EquipLvUp");
			Assert.Equal(3, (int)city.LastCommand("Equip.EquipLvUp")["id"]);
			Assert.Equal(1, (int)city.LastCommand("Equip.EquipLvUp")["num"]);
			city.Until(() => Text(panel, "txtsLv0") == "L4", "the boots at L4");
			Assert.Equal(4900, DataPort.user.data.gold);
		}
	}

	[Fact]
	public void StrengthenAll_FiftyGoldIsShort_TheBootsRiseToTheCapForTheAskedCost()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Hero");
			HeroController hero = Object.FindObjectOfType<HeroController>();
			Gold(50);
			hero.OnOneKeyUpgradeClick();
			city.Until(() => city.Screen().Contains("txtContent \"Not enough gold\""), "the gold tip");
			Assert.Null(Object.FindObjectOfType<TipDialog>());

			Gold(5000);
			hero.OnOneKeyUpgradeClick();
			city.Until(() => Object.FindObjectOfType<TipDialog>() != null, "the question");
			Assert.Contains("txtContent \"Strengthening costs 2100 gold. Go on?\"", city.Screen());
			Object.FindObjectOfType<TipDialog>().OnClickEnter();
			city.Until(() => city.LastCommand("Equip.AllEquipLvUp") != null, "Equip.AllEquipLvUp");
			Assert.Equal("4,5,3", (string)city.LastCommand("Equip.AllEquipLvUp")["ids"]);
			city.Until(() => Object.FindObjectOfType<EquipUpLvOneKeySucceed>() != null, "the result view");
			Assert.Equal("L24", Text(hero, "equipsTrans3/CommonCell(Clone)/txtLv"));
			Assert.Equal(2900, DataPort.user.data.gold);
		}
	}

	[Fact]
	public void EquipBreakThrough_ASecondLuckyPaperIsRefused_TheBootsReachRank3()
	{
		using (MainCity city = new MainCity())
		{
			// the player1 account's boots refined full at rank 2, its two lucky papers and 50 gold
			DataPort.equip.Load(JsonMapper.ToObject("[{\"id\":3,\"eid\":9404,\"lv\":3,\"riselv\":0,\"rank\":2,\"energy\":300}]"));
			DataPort.item.Load(JsonMapper.ToObject("[{\"id\":75001,\"uid\":10001,\"iid\":2201,\"num\":2}]"));
			Gold(50);
			city.OpenUI("EquipsRefine");
			EquipsRefineController refine = Object.FindObjectOfType<EquipsRefineController>();
			Tap(refine.transform.Find("equipDataListController/equipsTrans3/CommonCell(Clone)"));
			city.Frames(2);
			EquipUpgradeRefineController page = Object.FindObjectOfType<EquipUpgradeRefineController>();
			Assert.Equal("Break through", Text(page, "txtBtnRefine"));
			Assert.Equal("40", Text(page, "txtBreakthroughCoin"));

			Transform paper = page.transform.Find("cellsTipMat0/CommonCell(Clone)");
			Tap(paper);
			Tap(paper);
			city.Until(() => city.Screen().Contains("txtContent \"Only one lucky paper can go in\""), "the one-paper tip");
			Assert.Equal("40 %", Text(page, "txtBreakthroughProbNum"));

			page.OnEquipRefineClick();
			city.Until(() => city.LastCommand("Equip.BreakThroughEquip") != null, "Equip.BreakThroughEquip");
			Assert.Equal(3, (int)city.LastCommand("Equip.BreakThroughEquip")["eid"]);
			Assert.Equal("i_2201:1", (string)city.LastCommand("Equip.BreakThroughEquip")["iids"]);
			city.Until(() => Object.FindObjectOfType<EquipUpRefineSucceed>() != null, "the result view");
			Assert.Equal("Refine +3", Text(page, "txtsRank0"));
			Assert.Equal(1, DataPort.item.GetUserBag(2201).num);
		}
	}

	[Fact]
	public void EquipMaster_ShowsEachWornPieceAgainstTheTierGoal_ARowOpensItsStrengthening()
	{
		using (MainCity city = new MainCity())
		{
			MainController.instance.OnClickFloorBtn(MainController.instance.transform.Find("tabBtns2").GetComponent<Button>());
			city.Until(() => Object.FindObjectOfType<HeroUpgrade_MainRole>() != null, "the main role's panel");
			city.Frames(10);
			Object.FindObjectOfType<HeroUpgrade_MainRole>().SwitchPage(1);
			city.Frames(2);
			HeroEquipController.instance.OnClickEquipMaster();
			city.Until(() => Object.FindObjectOfType<EquipStrengthenController>() != null, "the master's strengthen page");
			city.Frames(10);
			EquipStrengthenController page = Object.FindObjectOfType<EquipStrengthenController>();
			Assert.Equal("All gear strengthened to L10", Text(page, "txtCurrentStrengerEquip"));
			Assert.Equal("Strengthen master tier 1", Text(page, "txtNextEquipLv"));
			Transform rows = page.transform.Find("viewContent");
			Assert.Equal(new[] { "Level 3/10", "Level 30/10", "Level 40/10" },
				new[] { 0, 1, 2 }.Select(i => rows.GetChild(i).Find("txt_level").GetComponent<Text>().text).ToArray());

			Tap(rows.GetChild(0).Find("cellTransform/CommonCell(Clone)"));
			city.Until(() => Object.FindObjectOfType<EquipUpgradeStrengthenController>() != null, "the strengthening view");
			city.Frames(10);
			Assert.Equal("L3", Text(Object.FindObjectOfType<EquipUpgradeStrengthenController>(), "txtsLv0"));
			Assert.Null(Object.FindObjectOfType<EquipMasterController>());
		}
	}

	// the heroes screen, then the Wolf's card: its detail
	static void OpenWolf(MainCity city)
	{
		city.OpenUI("HeroPet");
		HeroPetController heroes = Object.FindObjectOfType<HeroPetController>();
		heroes.OnBeforeShowN();
		city.Frames(2);
		heroes.tbView.GetComponentsInChildren<HeroPetCard>().First(c => c.UserPet != null && c.UserPet.pid == 9501).OnClickCard();
		city.Until(() => Object.FindObjectOfType<HeroPetPropertyController>() != null, "the Wolf's detail");
		city.Frames(10);
	}

	[Fact]
	public void RuneRise_RunesStillToWearAreRefused_AllSixWornAdvanceTheTier()
	{
		using (MainCity city = new MainCity())
		{
			OpenWolf(city);
			Object.FindObjectOfType<HeroPetPropertyController>().OnClickRiseRune();
			city.Until(() => city.Screen().Contains("txtContent \"Wear every rune first\""), "the runes tip");
			Assert.Null(city.LastCommand("Rune.RiseRune"));
			MainController.CloseUI("HeroPetProperty", true);
			city.Frames(10);

			// the player1 account's Wolf, all six runes worn
			DataPort.pet.Load(JsonMapper.ToObject("{\"id\":9501,\"uid\":10001,\"pid\":9501,\"lv\":10,\"exp\":0,\"grow\":1,\"upgrade\":0,\"blood\":70,\"rune\":\"3001,3002,3003,3004,3005,3006\",\"god\":\"0,0,0,0\",\"godRate\":\"\",\"godGem\":\"0,0,0,0\",\"card\":0,\"skill\":\"\",\"position\":0,\"positionTower\":0,\"positionPig\":0,\"positionMaid\":0,\"positionLadder\":0,\"addBloodNum\":0,\"revival\":0,\"property\":\"\"}"));
			OpenWolf(city);
			Object.FindObjectOfType<HeroPetPropertyController>().OnClickRiseRune();
			city.Until(() => city.LastCommand("Rune.RiseRune") != null, "Rune.RiseRune");
			Assert.Equal(9501, (int)city.LastCommand("Rune.RiseRune")["pid"]);
			city.Until(() => Object.FindObjectOfType<HeroPetRuneUpSucceed>() != null, "the result view");
			Assert.Contains("txtName \"Wolf+1\"", city.Screen());
			Assert.Equal(1, DataPort.pet.GetUserPetPID(9501).upgrade);
		}
	}
}
