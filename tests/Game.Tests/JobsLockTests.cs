using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// As the account novice (level 4, VIP 0, two heroes, little money): the main city's locked feature buttons
/// say why on a touch; a boar stage's sweep is refused below the next stage's level without a VIP that sweeps.
/// And the tower team screen, still open, draws a healed hero again from the server's reply.
/// </summary>
[Collection("engine")]
public class JobsLockTests
{
	[Fact]
	public void LockedFeature_TheArenaButtonBelowItsLevel_IsGreyedAndATouchSaysTheLevel()
	{
		using (MainCity city = new MainCity("novice"))
		{
			GameObject arena = GameObject.Find("MainController/btnArena");
			Assert.False(arena.GetComponent<UnityEngine.UI.Button>().enabled);
			city.Until(() => city.Screen().Contains("txt_typeA \"Lv 8\""), "the lock badge");
			city.Type("touch MainController/btnArena 0 0 0");
			city.Frames(5);
			Assert.Contains("txtContent \"Opens at level 8\"", city.Screen());
		}
	}

	[Fact]
	public void BoarSweep_BelowTheNextStagesLevelWithoutASweepingVip_IsRefusedWithBoth()
	{
		using (MainCity city = new MainCity("novice"))
		{
			city.OpenUI("CopyActivList_boar");
			Cell_CopyActivInfoItem_boar cell = Object.FindObjectsOfType<Cell_CopyActivInfoItem_boar>()
				.Single(c => c.name == "cellRes(Clone)" && c.transform.Find("title").GetComponent<LanguageLabel>().text == "Boar meadow");
			Assert.True(cell.transform.Find("btn_clean").gameObject.activeSelf);
			cell.OnClickClean();
			city.Frames(5);
			Assert.Contains("txtContent \"Sweeping needs VIP 4 or level 6\"", city.Screen());
			Assert.Null(city.LastCommand("CopyActivity.sweep_boar"));
		}
	}
	[Fact]
	public void TowerHeal_TheOpenTeamScreenDrawsTheHealedOwlWithoutItsBloodBar()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("TowerPanel");
			city.Until(() => TowerPanel.instance != null && city.LastCommand("Tower.Open") != null, "the tower");
			city.Frames(10);
			TowerPanel.instance.OnClickFight();
			city.Until(() => Object.FindObjectsOfType<TowerUI.TowerCellPet>().Length == 3, "the team's picker");
			TowerUI.TowerCellPet owl = Object.FindObjectsOfType<TowerUI.TowerCellPet>().Single(c => c.transform.Find("txt_name").GetComponent<UnityEngine.UI.Text>().text == "Owl");
			Assert.True(owl.transform.Find("hpCont").gameObject.activeSelf);
			owl.OnClickAddHP_Revive();
			city.Frames(2);
			Object.FindObjectOfType<TipDialog>().OnClickEnter();
			city.Until(() => city.LastCommand("Tower.AddPetBlood") != null && DataPort.user.data.spar == 180, "the heal");
			city.Frames(2);
			Assert.NotNull(owl);
			Assert.False(owl.transform.Find("hpCont").gameObject.activeSelf);
		}
	}
}
