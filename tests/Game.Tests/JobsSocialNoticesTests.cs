/*
 * Runs the friends screen's notices tab for the returner account in a fresh main city for each
 * test. The tests check that collecting a gift, returning one, giving to all and agreeing to a
 * friend request send the expected ids and reshape the visible rows. Notices must run before Rows
 * means anything. A row's kind is told by which of usan, usaa or usfa its notice data holds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static MainCity;

/// <summary>
/// The social notices' stamina rows (a gift received, a gift waiting for a return) and a friend request
/// from a friend, as the account returner, whose friends' data holds all three.
/// </summary>
[Collection("engine")]
public class JobsSocialNoticesTests
{
	static string[] Rows()
	{
		// Only rows active in the hierarchy count, so rows the list hides after an action drop
		// out. FindObjectsOfType gives no fixed order, which is why callers sort before comparing.
		return Object.FindObjectsOfType<Social_Notice_Item>().Where(i => i.gameObject.activeInHierarchy)
			.Select(i => i.transform.Find("txt_fight").GetComponent<Text>().text).ToArray();
	}

	// the friends screen's notices tab with the server's lists
	static void Notices(MainCity city)
	{
		city.OpenUI("Social");
		// The panel alone is not enough: display needs the social data loaded too. The frames
		// before and after the tab switch let the rows be built.
		city.Until(() => DataPort.social.isInitData && Panel<SocialFD>() != null, "the friends' data");
		city.Frames(2);
		Panel<SocialFD>().display(3);
		city.Frames(2);
	}

	[Fact]
	public void SocialNotices_CollectingAGiftAndReturningOneSendEachRowsId_AndTakeThemOffTheList()
	{
		using (MainCity city = new MainCity("returner"))
		{
			Notices(city);
			Assert.Equal(new[] { "Gave you stamina: give some back", "Power 9000", "Sent you stamina x3" }, Rows().OrderBy(r => r));

			// The row with usan set is the received gift. Collecting it must post its id and bring
			// the rows from three down to two.
			Object.FindObjectsOfType<Social_Notice_Item>().First(i => i.SocialNoticeDataI.usan != null).OnClickGetAction();
			city.Until(() => Rows().Length == 2, "the gift's row to go");
			Assert.Equal("83001", (string)city.LastCommand("Social.getAction")["ids"]);
			Assert.Contains("pageFooter \"Collected today: 2/10\"", city.Screen());

			Object.FindObjectsOfType<Social_Notice_Item>().First(i => i.SocialNoticeDataI.usaa != null).OnClickSendAction();
			city.Until(() => city.Screen().Contains("txtContent \"Sent\""), "the return's tip");
			Assert.Equal("10002", (string)city.LastCommand("Social.sendAction")["fids"]);
			Assert.Equal(new[] { "Power 9000" }, Rows());
		}
	}

	[Fact]
	public void FriendRequest_FromAFriendAlready_StaysListedLast_AndTheFriendIsNotAddedTwice()
	{
		using (MainCity city = new MainCity("returner"))
		{
			Notices(city);
			Social_Notice_Item request = Object.FindObjectsOfType<Social_Notice_Item>().First(i => i.SocialNoticeDataI.usfa != null);
			int sortId = request.SocialNoticeDataI.usfa.sortId;
			request.MakeFriendAgree();
			city.Until(() => city.LastCommand("Social.agreeFriend") != null, "the agreement to be sent");
			// Agreeing leaves the request listed: the test waits for its sortId to grow by one,
			// which moves it last, while Rival stays the only friend.
			city.Until(() => DataPort.social.MakeFriend_Notice[0].sortId == sortId + 1, "the request to move to the end");
			Assert.Equal("83003", (string)city.LastCommand("Social.agreeFriend")["id"]);
			Assert.Equal(3, Rows().Length);
			Assert.Equal(new[] { "Rival" }, DataPort.social.Friends.Select(f => f.name));
		}
	}

	[Fact]
	public void GiveAll_SendsToTheFriendsNotGivenToAndTheGiftsWaitingForAReturn_AndTheReturnedRowGoes()
	{
		using (MainCity city = new MainCity("returner"))
		{
			Notices(city);
			Panel<Social_Notice>().OnClickAllGive();
			city.Until(() => Rows().Length == 2, "the returned gift's row to go");
			Assert.Equal("10002,10002", (string)city.LastCommand("Social.sendAction")["fids"]);
			Assert.Equal(new[] { "Power 9000", "Sent you stamina x3" }, Rows().OrderBy(r => r));
			Assert.Equal("10002", DataPort.social.uSocial.sendids);
		}
	}
}
