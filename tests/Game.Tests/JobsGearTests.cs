/*
 * Drives the gear, gem, rune, god and hero panels through their handlers and through taps. Some
 * tests first load player stores from the player1 account in the game server's data file. Most
 * tests run a job twice. The first run is on the default stores, where the client refuses with a
 * tip and sends nothing. The second run comes after Player1 or Gold has loaded what the job needs,
 * and checks the command the panel sent, what the reply changed in the stores and what the screen
 * shows.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static MainCity;

/// <summary>
/// Gear jobs from the main city: gems merged and upgraded, gear levelled, refine ranks broken through,
/// the god rank and rune tier, the formation and the hero shards. Each panel opens as its main-city
/// button opens it; what its buttons call sends the command and shows the result.
/// </summary>
[Collection("engine")]
public class JobsGearTests
{
	/// <summary>
	/// Delivers a pointer click to whatever component on the object implements
	/// IPointerClickHandler; the event has no EventSystem, and when nothing on the object takes
	/// clicks GetComponent returns null and the call throws.
	/// </summary>
	static void Tap(Transform t)
	{
		t.GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData(null));
	}

	/// <summary>
	/// Fields of the player1 account's stored player (Main.test.accounts "player1" in gameserver.json: three rubies,
	/// 50 gold, boots refined full at rank 2 and two lucky papers, a Wolf wearing all six runes, a Bear), loaded
	/// into the game's stores as that player's Main.test would load them.
	/// </summary>
	static void Player1(params string[] fields)
	{
		// The data file is read and parsed again on every call, and player1's record is taken from
		// its Main.test.accounts.
		JsonData player1 = JsonMapper.ToObject(System.IO.File.ReadAllText(Servers.GameServer.DefaultDataFile))["Main.test.accounts"]["player1"];
		// Each name loads that part of the record into the store of the same kind, for example
		// user_gem into the gem store; a name not listed here loads nothing.
		foreach (string field in fields)
		{
			if (field == "user") DataPort.user.Load(player1[field]);
			if (field == "user_gem") DataPort.gem.Load(player1[field]);
			if (field == "user_equip") DataPort.equip.Load(player1[field]);
			if (field == "user_item") DataPort.item.Load(player1[field]);
			if (field == "user_pet") DataPort.pet.Load(player1[field]);
		}
	}

	/// <summary>Main.test's gold, after player1's.</summary>
	static void Gold(int gold)
	{
		// Builds a record holding only gold, so Gold(5000) loads {"gold":5000} into the user
		// store.
		DataPort.user.Load(JsonMapper.ToObject("{\"gold\":" + gold + "}"));
	}

	[Fact]
	public void EquipGemsMerge_ALoneSapphireIsRefused_ThreeRubiesMakeAGreaterRuby()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("EquipsStone");
			EquipStoneController stones = Object.FindObjectOfType<EquipStoneController>();
			// With no gems loaded yet, one-key merge finds no three of a kind and only shows the
			// tip.
			stones.OnClickOneComposeEquipStone();
			city.Until(() => city.Screen().Contains("txtContent \"No gem has three of a kind to merge\""), "the tip");
			Assert.Null(city.LastCommand("Gem.Composite"));

			// Loading player1's gems supplies the three rubies the merge needs.
			Player1("user_gem");
			stones.OnClickOneComposeEquipStone();
			city.Until(() => city.LastCommand("Gem.Composite") != null, "Gem.Composite");
			Assert.Equal(1, (int)city.LastCommand("Gem.Composite")["type"]);
			// The three 9401 rubies go and one 9402 comes, so the test waits for the new gem and
			// then checks that the old one is gone.
			city.Until(() => DataPort.gem.GetUserGemByGid(9402) != null, "the greater ruby");
			Assert.Null(DataPort.gem.GetUserGemByGid(9401));
			city.Frames(2);
			// The bag's first cell now holds the merged gem, and tapping it shows that gem's name.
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
			Player1("user_gem");
			city.OpenUI("EquipsStone");
			EquipStoneController stones = Object.FindObjectOfType<EquipStoneController>();
			// The equipsTrans2 cell selects the robe, then slot 0 of its gem slots; because that
			// slot holds a ruby, the confirm tip offers Upgrade.
			Tap(stones.transform.Find("equipsTrans2/CommonCell(Clone)"));
			Tap(stones.transform.Find("equipStoneSlotCell0"));
			city.Frames(2);
			Assert.Contains("txt \"Upgrade\"", city.Screen());
			// btns0 is the confirm tip's first button, which here reads Upgrade.
			Tap(Object.FindObjectOfType<TipEquipStoneConfirmController>().transform.Find("btns0"));
			city.Until(() => city.LastCommand("Gem.Lvup") != null, "Gem.Lvup");
			// The command names the robe as equip 5, the ruby 9401 and its slot index 0.
			Assert.Equal(5, (int)city.LastCommand("Gem.Lvup")["equipid"]);
			Assert.Equal(9401, (int)city.LastCommand("Gem.Lvup")["gid"]);
			Assert.Equal(0, (int)city.LastCommand("Gem.Lvup")["index"]);
			city.Until(() => DataPort.equip.queue[5].gem == "9402", "the greater ruby in the robe");
			// Two of player1's three rubies are spent on the upgrade, which leaves 1.
			Assert.Equal(1, DataPort.gem.GetUserGemByGid(9401).num);
			city.Frames(2);
			// The confirm tip has closed once the upgrade is done.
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
			// The equipsTrans3 cell opens the boots' upgrade panel, which asks 100 gold for one
			// level.
			Tap(hero.transform.Find("equipsTrans3/CommonCell(Clone)"));
			city.Frames(10);
			EquipUpgradeController panel = Object.FindObjectOfType<EquipUpgradeController>();
			Assert.Equal("100", Text(panel, "txtGoldLvUp"));

			// player1's 50 gold is short of that 100, so the click gives a tip and sends no
			// command.
			Player1("user");
			panel.OnEquipLvUpClick(1);
			city.Until(() => city.Screen().Contains("txtContent \"Not enough gold\""), "the gold tip");
			Assert.Null(city.LastCommand("Equip.EquipLvUp"));

			Gold(5000);
			panel.OnEquipLvUpClick(1);
			city.Until(() => city.LastCommand("Equip.EquipLvUp") != null, "Equip.EquipLvUp");
			Assert.Equal(3, (int)city.LastCommand("Equip.EquipLvUp")["id"]);
			Assert.Equal(1, (int)city.LastCommand("Equip.EquipLvUp")["num"]);
			city.Until(() => Text(panel, "txtsLv0") == "L4", "the boots at L4");
			// 5000 − 100 = 4900 gold is left after the single level.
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
			Player1("user");
			hero.OnOneKeyUpgradeClick();
			city.Until(() => city.Screen().Contains("txtContent \"Not enough gold\""), "the gold tip");
			// With too little gold, no cost question is opened at all.
			Assert.Null(Object.FindObjectOfType<TipDialog>());

			Gold(5000);
			hero.OnOneKeyUpgradeClick();
			city.Until(() => Object.FindObjectOfType<TipDialog>() != null, "the question");
			// The question names the whole cost before anything is sent.
			Assert.Contains("txtContent \"Strengthening costs 2100 gold. Go on?\"", city.Screen());
			Object.FindObjectOfType<TipDialog>().OnClickEnter();
			city.Until(() => city.LastCommand("Equip.AllEquipLvUp") != null, "Equip.AllEquipLvUp");
			// ids lists every piece being strengthened, the boots' 3 among them.
			Assert.Equal("4,5,3", (string)city.LastCommand("Equip.AllEquipLvUp")["ids"]);
			city.Until(() => Object.FindObjectOfType<EquipUpLvOneKeySucceed>() != null, "the result view");
			Assert.Equal("L24", Text(hero, "equipsTrans3/CommonCell(Clone)/txtLv"));
			// 5000 − 2100 = 2900, so exactly the cost that was asked is the cost that was taken.
			Assert.Equal(2900, DataPort.user.data.gold);
		}
	}

	[Fact]
	public void EquipBreakThrough_ASecondLuckyPaperIsRefused_TheBootsReachRank3()
	{
		using (MainCity city = new MainCity())
		{
			Player1("user_equip", "user_item", "user");
			city.OpenUI("EquipsRefine");
			EquipsRefineController refine = Object.FindObjectOfType<EquipsRefineController>();
			Tap(refine.transform.Find("equipDataListController/equipsTrans3/CommonCell(Clone)"));
			city.Frames(2);
			EquipUpgradeRefineController page = Object.FindObjectOfType<EquipUpgradeRefineController>();
			// player1's boots are refined full at rank 2, so the page offers a breakthrough for 40
			// coin in place of another refine.
			Assert.Equal("Break through", Text(page, "txtBtnRefine"));
			Assert.Equal("40", Text(page, "txtBreakthroughCoin"));

			Transform paper = page.transform.Find("cellsTipMat0/CommonCell(Clone)");
			Tap(paper);
			// The second tap on the same paper is refused, and the chance stays at the single
			// paper's 40 %.
			Tap(paper);
			city.Until(() => city.Screen().Contains("txtContent \"Only one lucky paper can go in\""), "the one-paper tip");
			Assert.Equal("40 %", Text(page, "txtBreakthroughProbNum"));

			page.OnEquipRefineClick();
			city.Until(() => city.LastCommand("Equip.BreakThroughEquip") != null, "Equip.BreakThroughEquip");
			Assert.Equal(3, (int)city.LastCommand("Equip.BreakThroughEquip")["eid"]);
			// iids lists item:count pairs; only one lucky paper, i_2201:1, goes with the
			// breakthrough.
			Assert.Equal("i_2201:1", (string)city.LastCommand("Equip.BreakThroughEquip")["iids"]);
			city.Until(() => Object.FindObjectOfType<EquipUpRefineSucceed>() != null, "the result view");
			Assert.Equal("Refine +3", Text(page, "txtsRank0"));
			// One of the two papers is spent, which leaves 1.
			Assert.Equal(1, DataPort.item.GetUserBag(2201).num);
		}
	}

	[Fact]
	public void EquipMaster_ShowsEachWornPieceAgainstTheTierGoal_ARowOpensItsStrengthening()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenRoleGear();
			HeroEquipController.instance.OnClickEquipMaster();
			city.Until(() => Object.FindObjectOfType<EquipStrengthenController>() != null, "the master's strengthen page");
			city.Frames(10);
			EquipStrengthenController page = Object.FindObjectOfType<EquipStrengthenController>();
			// The master page states the next tier's goal: every piece strengthened to L10.
			Assert.Equal("All gear strengthened to L10", Text(page, "txtCurrentStrengerEquip"));
			Assert.Equal("Strengthen master tier 1", Text(page, "txtNextEquipLv"));
			Transform rows = page.transform.Find("viewContent");
			// Each row is one worn piece's level against that goal of 10, at 3, 30 and 40.
			Assert.Equal(new[] { "Level 3/10", "Level 30/10", "Level 40/10" },
				new[] { 0, 1, 2 }.Select(i => rows.GetChild(i).Find("txt_level").GetComponent<Text>().text).ToArray());

			// Tapping the first row, the L3 piece, opens that piece's strengthening and closes the
			// master view.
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
		// OnBeforeShowN is called directly so the hero cards are built before the Wolf's card is
		// looked for.
		heroes.OnBeforeShowN();
		city.Frames(2);
		// The card is picked among cards that hold a pet, by pet 9501.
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
			// On the default stores the Wolf does not wear all six runes, so rising is refused
			// with a tip.
			city.Until(() => city.Screen().Contains("txtContent \"Wear every rune first\""), "the runes tip");
			Assert.Null(city.LastCommand("Rune.RiseRune"));
			// The detail is closed so that OpenWolf can open it again after player1's pets are
			// loaded.
			MainController.CloseUI("HeroPetProperty", true);
			city.Frames(10);

			Player1("user_pet");
			OpenWolf(city);
			Object.FindObjectOfType<HeroPetPropertyController>().OnClickRiseRune();
			city.Until(() => city.LastCommand("Rune.RiseRune") != null, "Rune.RiseRune");
			Assert.Equal(9501, (int)city.LastCommand("Rune.RiseRune")["pid"]);
			city.Until(() => Object.FindObjectOfType<HeroPetRuneUpSucceed>() != null, "the result view");
			Assert.Contains("txtName \"Wolf+1\"", city.Screen());
			// upgrade goes from 0 to 1, matching the Wolf+1 the result names.
			Assert.Equal(1, DataPort.pet.GetUserPetPID(9501).upgrade);
		}
	}

	// player1's Wolf, its detail and its god tab (the tab button's Inspector listener calls SelectTab 3)
	static HeroPetGodController OpenWolfsGods(MainCity city)
	{
		OpenWolf(city);
		Object.FindObjectOfType<HeroPetProperty>().SelectTab(3);
		city.Frames(2);
		return Object.FindObjectOfType<HeroPetGodController>();
	}

	[Fact]
	public void GodRank_TheFreeFirstLevelIsTaken_TheNextIsRefusedOnFiftyGold()
	{
		using (MainCity city = new MainCity())
		{
			Player1("user_pet", "user");
			HeroPetGodController gods = OpenWolfsGods(city);
			// The first level is free, so the rise is sent even with player1's 50 gold.
			Assert.Equal("L0", Text(gods, "UpLvObjLv"));
			gods.OnClickUpLvGrade();
			city.Until(() => city.LastCommand("God.UpdateLv") != null, "God.UpdateLv");
			Assert.Equal(9501, (int)city.LastCommand("God.UpdateLv")["pid"]);
			Assert.Equal(0, (int)city.LastCommand("God.UpdateLv")["index"]);
			city.Until(() => Text(gods, "UpLvObjLv") == "L1", "the spirit at L1");
			// The next level asks 1000 gold, more than the 50 held, which is why the second click
			// is refused.
			Assert.Equal("1000", Text(gods, "UpLvObjNeedGold"));

			gods.OnClickUpLvGrade();
			city.Until(() => city.Screen().Contains("txtContent \"Not enough gold\""), "the gold tip");
		}
	}

	[Fact]
	public void GodGems_ALockedSlotIsRefused_ARubyIsFittedAndTakenOff()
	{
		using (MainCity city = new MainCity())
		{
			Player1("user_pet", "user_gem");
			HeroPetGodController gods = OpenWolfsGods(city);
			// Slot 2 is locked at the Wolf's current rune tier and only gives a tip.
			gods.OnClickGemCell(2);
			city.Until(() => city.Screen().Contains("txtContent \"This slot opens at a higher rune tier\""), "the locked slot's tip");

			gods.OnClickGemCell(0);
			city.Frames(2);
			// The first gem in the wear list is the ruby; the confirm tip's btns0 then fits it.
			Tap(gods.transform.Find("heroPetGodWearGem/tbView/prefabCell(Clone)/CommonCell(Clone)"));
			city.Frames(2);
			Tap(Object.FindObjectOfType<TipEquipStoneConfirmController>().transform.Find("btns0"));
			city.Until(() => city.LastCommand("God.EquipGem") != null, "God.EquipGem");
			JsonData fit = city.LastCommand("God.EquipGem");
			// The four fields are compared as one array: godIndex 0, gid 9401, index 0, pid 9501.
			Assert.Equal(new[] { 0, 9401, 0, 9501 }, new[] { (int)fit["godIndex"], (int)fit["gid"], (int)fit["index"], (int)fit["pid"] });
			// Three rubies less the one fitted leaves 2 in the bag.
			city.Until(() => DataPort.gem.GetUserGemByGid(9401).num == 2, "two rubies left");
			city.Frames(2);

			Tap(gods.transform.Find("stoneObjs0/CommonCell(Clone)"));
			city.Frames(2);
			Assert.Contains("txt \"Take off\"", city.Screen());
			// btns1, the tip's second button, here reads Take off.
			Tap(Object.FindObjectOfType<TipEquipStoneConfirmController>().transform.Find("btns1"));
			city.Until(() => city.LastCommand("God.UnEquip") != null, "God.UnEquip");
			Assert.Equal(0, (int)city.LastCommand("God.UnEquip")["index"]);
			city.Until(() => DataPort.gem.GetUserGemByGid(9401).num == 3, "the ruby back in the bag");
			// After the take-off, the first god's gem string reads 0,0,0 again.
			Assert.Equal("0,0,0", DataPort.pet.GetUserPetPID(9501).godGem[0]);
		}
	}

	[Fact]
	public void ForgeCompose_NoShardsAndFiveThousandGoldAreRefused_AfterAGoldPointingFourFoxShardsMakeABear()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Forge");
			Object.FindObjectOfType<ForgeController>().CallAfterEnterState();
			city.Frames(10);
			ForgeComposeController compose = Object.FindObjectOfType<ForgeComposeController>();
			compose.OnClickCompose();
			city.Until(() => city.Screen().Contains("txtContent \"Put hero shards in first\""), "the no-shards tip");

			// One-key add fills all four material slots.
			compose.OnClickOneKeyAddMat();
			city.Frames(2);
			Assert.Equal("Materials: 4/4", Text(compose, "txtMatNum"));
			compose.OnClickCompose();
			// The compose is then refused for gold on the default stores.
			city.Until(() => city.Screen().Contains("txtContent \"Not enough gold\""), "the gold tip");
			Assert.Null(city.LastCommand("Composite.CompositeRes"));

			// Gold pointing opens over the forge, and the compose controller found earlier stays
			// in use.
			city.OpenUI("GoldPointing");
			Object.FindObjectOfType<GoldPointingView>().OnClickUse();
			// Gold pointing raises gold to 25000, which is enough for the compose.
			city.Until(() => DataPort.user.data.gold == 25000, "the gold pointing");
			compose.OnClickCompose();
			city.Until(() => city.LastCommand("Composite.CompositeRes") != null, "Composite.CompositeRes");
			// sub is sent as 2,2,2,2, one entry for each of the four filled slots.
			Assert.Equal("2,2,2,2", (string)city.LastCommand("Composite.CompositeRes")["sub"]);
			city.Until(() => city.Screen().Contains("txtName \"Bear x1\""), "the new hero in the reward tip");
			Assert.Equal(1, DataPort.pet.GetUserPetPID(75001).lv);
			Assert.Equal(21, DataPort.pet.GetUserPetPID(2001).card);
		}
	}

	[Fact]
	public void BagSummon_TheFoxsShardsSummonTheFox_TheStoneTabKeepsTheFiveLeft()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Bag");
			Object.FindObjectOfType<Panel_Bag>().OnClickStone();
			city.Frames(2);
			// The first stone row's buttons0 is the Summon button for the Fox's shards.
			Transform summon = Object.FindObjectOfType<Cell_BagCount>().transform.Find("buttons0");
			Assert.Equal("Summon", Text(summon.GetComponent<Button>(), "txt"));
			Tap(summon);
			city.Until(() => city.LastCommand("Composite.SynthesisPet") != null, "Composite.SynthesisPet");
			Assert.Equal(2001, (int)city.LastCommand("Composite.SynthesisPet")["pid"]);
			city.Until(() => DataPort.pet.GetUserPetPID(2001).lv == 1, "the Fox summoned");
			city.Frames(10);
			// The stone tab still counts five shards, and the summon button is hidden after the
			// summon.
			Assert.Contains("txtNum \"5\"", city.Screen());
			Assert.False(summon.gameObject.activeSelf);
		}
	}

	[Fact]
	public void FightTier_Player1sHeroesPassTheFirstTier_ClaimingIt()
	{
		using (MainCity city = new MainCity())
		{
			Player1("user_pet");
			city.OpenUI("HeroPet");
			HeroPetController heroes = Object.FindObjectOfType<HeroPetController>();
			heroes.OnBeforeShowN();
			city.Frames(2);
			// player1's heroes have 3,919 fight power against the first tier's 500, so the claim
			// button shows.
			Assert.Equal("Fight power 3,919/500", Text(heroes, "fightLvProgress"));
			Assert.True(heroes.transform.Find("updateFightPower").gameObject.activeSelf);

			heroes.OnClickUpdateFight();
			city.Until(() => city.LastCommand("Fight.UpdateHeroFight") != null, "Fight.UpdateHeroFight");
			// fight is sent as the plain number in a string, with no thousands separator.
			Assert.Equal("3919", (string)city.LastCommand("Fight.UpdateHeroFight")["fight"]);
			// Once the tier is claimed, the bar measures against the second tier's 5,000.
			city.Until(() => Text(heroes, "fightLvProgress") == "Fight power 3,919/5,000", "the second tier's bar");
			Assert.Equal("Tier 1", Text(heroes, "fightLv"));
			Assert.Equal("HP+100", Text(heroes, "fightTipPro"));
		}
	}
}
