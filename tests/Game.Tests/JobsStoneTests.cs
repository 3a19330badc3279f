using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Inlaying a gem from the gem view (EquipsStone) opened as its main-city button opens it: the bag's
/// gem opens the gem popup, whose Inlay button sends the command and shows the gem in the gear.
/// </summary>
[Collection("engine")]
public class JobsStoneTests
{
	static void Tap(Transform t)
	{
		t.GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData(null));
	}

	[Fact]
	public void EquipGemsInlay_NoGearChosenOffersNoInlay_TheSapphireGoesIntoTheBoots()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("EquipsStone");
			EquipStoneController stones = Object.FindObjectOfType<EquipStoneController>();
			Transform sapphire = stones.transform.Find("equipStoneBagController/tbView/prefabCell(Clone)/commonCell");

			// no gear chosen yet: the popup names the gem, but offers no Inlay
			Tap(sapphire);
			city.Frames(2);
			TipEquipStoneConfirmController tip = Object.FindObjectOfType<TipEquipStoneConfirmController>();
			Assert.Contains("txtName \"Sapphire\"", city.Screen());
			Assert.False(tip.transform.Find("btns0").gameObject.activeSelf);
			tip.OnClickClose();
			city.Frames(2);

			// the boots chosen: Inlay puts it in their first slot
			Tap(stones.transform.Find("equipsTrans3/CommonCell(Clone)"));
			Tap(sapphire);
			city.Frames(2);
			Assert.Contains("txt \"Inlay\"", city.Screen());
			tip = Object.FindObjectOfType<TipEquipStoneConfirmController>();
			Tap(tip.transform.Find("btns0"));
			city.Until(() => city.LastCommand("Gem.Mosaic") != null, "Gem.Mosaic");
			Assert.Equal(3, (int)city.LastCommand("Gem.Mosaic")["equipid"]);
			Assert.Equal(9901, (int)city.LastCommand("Gem.Mosaic")["gid"]);
			Assert.Equal(0, (int)city.LastCommand("Gem.Mosaic")["index"]);
			city.Until(() => DataPort.gem.GetUserGemByGid(9901) == null, "the sapphire out of the bag");
			city.Frames(2);
			Assert.Equal(9901, DataPort.equip.queue[3].Gems[0].gid);
			Assert.True(stones.transform.Find("equipStoneSlotCell0/imgStone").gameObject.activeSelf);
			Assert.Null(Object.FindObjectOfType<TipEquipStoneConfirmController>());
		}
	}
}
