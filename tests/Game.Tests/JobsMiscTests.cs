using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The artifact wish and its reward, a mount's look (fantasy skin). The account pilgrim (two of its
/// five wishes for the day made, an eight-hour wish on the Sun disk's first card run out and not collected, wish
/// beads and candles in its bag, two of the three looks of the wolf group 88500: "Main.test.accounts" and "Main.test.replies" in gameserver.json) plays the state
/// they need.
/// </summary>
[Collection("engine")]
public class JobsMiscTests
{
	static SuperEquipWishCell[] OpenWishTab(MainCity city)
	{
		city.OpenUI("SuperEquip");
		Object.FindObjectOfType<SuperEquipController>().OnClickSelectTab(4);
		city.Frames(5);
		return Object.FindObjectOfType<SuperEquipWishController>().GetComponentsInChildren<SuperEquipWishCell>().Where(c => c.name == "pref_cell(Clone)").ToArray();
	}

	[Fact]
	public void ArtifactWishAward_TheRunOutWishIsCollected_AndItsCardOffersANewWish()
	{
		using (MainCity city = new MainCity("pilgrim"))
		{
			SuperEquipWishCell[] cells = OpenWishTab(city);
			Assert.Equal("Collect", cells[0].transform.Find("txt_btnClick").GetComponent<Text>().text);
			cells[0].OnClickBtnConfirm();
			city.Until(() => Player.Find("UIController/canvasFront/TipEggAwards") != null, "the prize view");
			Assert.Equal(88501, (int)city.LastCommand("Artifact.artifact_wish_award")["aid"]);
			city.Frames(5);
			Assert.Equal("Wish", cells[0].transform.Find("txt_btnClick").GetComponent<Text>().text);
			Assert.Null(DataPort.artifact.GetUserArtifactWishOnWished(-1));
			Assert.Equal(8, DataPort.item.GetUserBag(9101).num);
		}
	}

	[Fact]
	public void ArtifactWish_TheConfirmedWishStarts_AndItsCardShowsItUnderWay()
	{
		using (MainCity city = new MainCity("pilgrim"))
		{
			SuperEquipWishCell[] cells = OpenWishTab(city);
			// the wish level's bonus (level 1: 5%) beside the next level's
			Assert.Contains("txt_next \"Wish bonus 5%, next level 10%\"", city.Screen());
			cells[0].OnClickBtnConfirm();
			city.Until(() => city.LastCommand("Artifact.artifact_wish_award") != null, "the collected wish");
			int collected = Singleton.Instance.curServerTime;
			// the panel sends at most one wish command in 2 s
			city.Until(() => Singleton.Instance.curServerTime - collected >= 2, "two seconds");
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

	[Fact]
	public void MountFantasy_TheOtherOwnedLookIsPicked_AndTheRolePreviewsIt()
	{
		using (MainCity city = new MainCity("pilgrim"))
		{
			city.OpenUI("RideDressUp");
			Object.FindObjectOfType<TipRideHatchComplete>().OnClickClose();
			city.Frames(5);
			RideGroupListCell row = Object.FindObjectsOfType<RideGroupListCell>().Single(c => c.GetComponentsInChildren<Text>().Any(t => t.text == "Ash wolf"));
			row.GetComponent<Button>().onClick.Invoke();
			city.Frames(5);
			Object.FindObjectOfType<RideDetailController>().OnClickBtnFantasy();
			city.Frames(5);
			RideActiveCell[] looks = Object.FindObjectOfType<RideFantastyController>().GetComponentsInChildren<RideActiveCell>();
			Assert.True(looks[0].transform.Find("right").gameObject.activeSelf);
			looks[1].OnPointerClick(null);
			city.Frames(5);
			Assert.Equal(88502, RideUpController.Instance.tempFantansy[88500]);
			Assert.True(looks[1].transform.Find("right").gameObject.activeSelf);
			Assert.False(looks[0].transform.Find("right").gameObject.activeSelf);
			Assert.Contains("ride_88502", city.Screen());
		}
	}
}
