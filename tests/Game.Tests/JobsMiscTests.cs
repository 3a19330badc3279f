using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Jobs of jobs-2/jobs-3 that no run had reached: the artifact wish. The account pilgrim (two of its five wishes
/// for the day made, wish beads and candles in its bag: "Main.test.accounts" and "Main.test.replies" in
/// gameserver.json) plays the state they need.
/// </summary>
[Collection("engine")]
public class JobsMiscTests
{
	[Fact]
	public void ArtifactWish_TheConfirmedWishStarts_AndItsCardShowsItUnderWay()
	{
		using (MainCity city = new MainCity("pilgrim"))
		{
			city.OpenUI("SuperEquip");
			Object.FindObjectOfType<SuperEquipController>().OnClickSelectTab(4);
			city.Frames(5);
			SuperEquipWishCell[] cells = Object.FindObjectOfType<SuperEquipWishController>().GetComponentsInChildren<SuperEquipWishCell>().Where(c => c.name == "pref_cell(Clone)").ToArray();
			cells[1].OnClickBtnConfirm();
			city.Frames(5);
			Assert.Contains("txtContent \"3 of 5 wishes left today. Make a wish?\"", city.Screen());
			Object.FindObjectOfType<TipDialog>().OnClickEnter();
			city.Until(() => city.Screen().Contains("txt_btnClick \"Wishing\""), "the wish under way");
			Assert.Equal(88502, (int)city.LastCommand("Artifact.artifact_wish")["aid"]);
			city.Until(() => city.Screen().Contains("txt_timeGain \"Ends in 01:59:"), "the countdown");
			Assert.Equal(3, DataPort.artifact.userWish.wish);
		}
	}
}
