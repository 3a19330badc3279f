/*
 * Walks the main city's navigation and notices with a single MainCity per test. It travels to the
 * farm and back, opens the wardrobe from the side menu, shows the feature trailer and its tip, and
 * checks that the scheduled marquee notice both scrolls and is repeated into the system channel.
 * It also checks that private chats are marked read only when the chat closes, and that the
 * Facebook button hands its page over through Player.OpenedURLs. Checks read the rendered screen
 * dump or panel fields after waiting for each view to appear.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The main city's travel and navigation (and the marquee and chat marks): the farm and back, the side
/// menu, the coming feature's trailer, the Facebook page.
/// </summary>
[Collection("engine")]
public class JobsCityTests
{
	[Fact]
	public void CityFarmTravel_TheCityLandmarkInTheFarm_LeavesItForTheTown()
	{
		using (MainCity city = new MainCity())
		{
			MainController.instance.OnClickEnterFarm();
			// The farm counts as entered only when both the FarmScene and its Farm.Menu view
			// exist.
			city.Until(() => FarmScene.instance != null && UIViewManager.FindPanel("Farm.Menu") != null, "the farm");
			city.Frames(10);
			MainController.instance.onClickCity();
			// Back in town means scene_1 is loaded and a MainController is live again.
			city.Until(() => GameObject.Find("scene_1") != null && MainController.instance != null, "the town");
			city.Frames(10);
			// Leaving the farm must clear FarmScene.instance, and the town's landmark name and
			// MainTop come back on screen.
			Assert.Null(FarmScene.instance);
			Assert.Contains("ncpName \"[Elder Mo]\"", city.Screen());
			Assert.Contains("MainTop", city.Screen());
		}
	}

	[Fact]
	public void SideMenu_TheDressUpButton_HidesTheMenuAndOpensTheWardrobe()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Menu");
			Panel_Menu menu = MainCity.Panel<Panel_Menu>();
			Assert.Contains("btnDressUp [Button]", city.Screen());
			menu.OnClickBtn("DressUp");
			city.Until(() => MainCity.Panel<DressUpController>() != null, "the wardrobe");
			city.Frames(10);
			// hidden, the menu's view goes (UIViewDestroyer)
			Assert.True(menu == null);
			Assert.Equal(ViewState.Show, UIViewManager.FindPanel("DressUp").viewState);
		}
	}

	[Fact]
	public void FeatureTrailer_ATouch_ShowsTheNextLevelsFeaturesAndTheChosenOnesInfo()
	{
		using (MainCity city = new MainCity())
		{
			MainFuncTrailer trailer = MainCity.Panel<MainFuncTrailer>();
			// Before any touch, the trailer already names the next feature and the level it opens
			// at.
			Assert.Equal("Sky arena", MainCity.Text(trailer, "txt_name"));
			Assert.Equal("Opens at level 15", MainCity.Text(trailer, "txt_lv"));
			trailer.onClick();
			city.Until(() => MainCity.Panel<TipFuncTrailer>() != null, "the coming features");
			city.Frames(5);
			TipFuncTrailer tip = MainCity.Panel<TipFuncTrailer>();
			TipFuncTrailerCell[] cells = tip.GetComponentsInChildren<TipFuncTrailerCell>();
			// The tip lists both coming features in order; picking the second cell switches
			// txt_info and txt_name to it.
			Assert.Equal(new[] { "Sky arena", "Dragon nest" }, cells.Select(c => MainCity.Text(c, "txt_name")));
			cells[1].OnClick();
			Assert.Equal("Raid the dragon's nest for its eggs", MainCity.Text(tip, "txt_info"));
			Assert.Equal("Dragon nest", MainCity.Text(tip, "txt_name"));
		}
	}

	[Fact]
	public void Marquee_ScrollsTheScheduledNotice_AndItsRepeatGoesToTheSystemChannel()
	{
		using (MainCity city = new MainCity())
		{
			const string notice = "[Notice] Double drops in the campaign until midnight!";
			Transform text = Note.NoteInstance.transform.Find("main/txtMain");
			city.Until(() => text.GetComponent<UnityEngine.UI.Text>().text == notice, "the notice");
			// The scroll is proven by the text's x dropping within five frames.
			float x = text.GetComponent<RectTransform>().anchoredPosition.x;
			city.Frames(5);
			Assert.True(text.GetComponent<RectTransform>().anchoredPosition.x < x);
			// the repeat, due within the notice's breakTime (60 s)
			city.Until(() => DataPort.chat.sysChat != null && DataPort.chat.sysChat.Count > 0, "the repeat");
			// Single also proves the repeat went to the system channel exactly once.
			Assert.Equal(notice, DataPort.chat.sysChat.Single().msg);
		}
	}

	[Fact]
	public void MarkPrivateChatsRead_ClosingTheChatTellsTheServer_WhichListsItReadWhenOpenedAgain()
	{
		using (MainCity city = new MainCity())
		using (Servers.GameClient wanderer = new Servers.GameClient("127.0.0.1", GameVO.Port, "wanderer"))
		{
			wanderer.Call("Main.test", null);
			wanderer.Call("Chat.privateChat", LitJson.JsonMapper.ToObject("{\"name\":\"Wanderer,12:00,p_1001:0,2\",\"msg\":\"are you free for the tower?\",\"fid\":\"10001\"}"));
			city.OpenUI("Chat");
			MainCity.Panel<ChatAll>().clickBtn(3);
			city.Until(() => MainCity.Panel<ChatPrivateIconCell>() != null, "the conversation list");
			ChatPrivateIconCell cell = MainCity.Panel<ChatPrivateIconCell>();
			Assert.True(cell.transform.Find("redTip").gameObject.activeSelf);
			cell.OnChangedValue(true);
			city.Frames(5);
			// Opening a conversation alone must not send Chat.refushStatue.
			Assert.Null(city.LastCommand("Chat.refushStatue"));

			// Closing the chat is what reports the read conversations, with fid 93001 for the
			// wanderer.
			MainCity.Panel<ChatAll>().OnClickBack();
			city.Until(() => city.LastCommand("Chat.refushStatue") != null, "the conversations read");
			Assert.Equal("93001", city.LastCommand("Chat.refushStatue")["fid"].ToString());
			// The chat must be fully gone before reopening, so the list below is fetched again
			// rather than reused.
			city.Until(() => MainCity.Panel<ChatAll>() == null, "the chat closed");
			city.OpenUI("Chat");
			MainCity.Panel<ChatAll>().clickBtn(3);
			city.Until(() => MainCity.Panel<ChatPrivateIconCell>() != null, "the conversation list again");
			cell = MainCity.Panel<ChatPrivateIconCell>();
			Assert.Equal("Wanderer", MainCity.Text(cell, "nameText"));
			// Reopened, the same conversation lists without redTip, so the server kept the read
			// state.
			Assert.False(cell.transform.Find("redTip").gameObject.activeSelf);
		}
	}

	[Fact]
	public void FacebookPage_TheButtonShowsForTheServersPage_AndHandsItToTheBrowser()
	{
		using (MainCity city = new MainCity())
		{
			Assert.True(GameObject.Find("MainController/facebookBtn").activeSelf);
			MainController.instance.OnClickFacebook();
			// Exactly one page is handed over, the one the button stands for.
			Assert.Equal(new[] { "https://www.facebook.com/example.rpg.page" }, Player.OpenedURLs);
		}
	}
}
