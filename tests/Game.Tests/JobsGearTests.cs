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
}
