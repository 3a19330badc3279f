using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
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
}
