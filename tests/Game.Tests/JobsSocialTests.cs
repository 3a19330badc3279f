/*
 * Exercises the friends screen, the player menu opened from a chat portrait and the world boss's
 * help panels against the running game server. Each check looks at the command the client last
 * sent, read through LastCommand, and at the text the screen prints. JobsSocialTests shares one
 * MainCity across its tests through the City fixture, so every test must end with its panels
 * closed and no tip showing; Close does this. JobsSocialBossTests builds a fresh MainCity per
 * test, since joining a guild or entering a fight changes the city. A second GameClient signed in
 * as wanderer plays the other player whenever one must chat or invite.
 */
using System;
using System.Linq;
using LitJson;
using Servers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static MainCity;

/// <summary>
/// The friends screen and the world boss's help in one main city: each test opens its panel as its
/// button does (the friends screen asks Social.getFriends afresh each time it opens) and closes it again.
/// The other player is the stored account "wanderer" (uid 93001) on its own client where it must speak.
/// </summary>
[Collection("engine")]
public class JobsSocialTests : IClassFixture<JobsSocialTests.City>
{
	/// <summary>
	/// xUnit creates this once for the class and disposes it after the last test, so the logged-in
	/// city and whatever it has loaded carry over between tests.
	/// </summary>
	public sealed class City : IDisposable
	{
		public readonly MainCity city = new MainCity();

		public void Dispose()
		{
			city.Dispose();
		}
	}

	readonly MainCity city;

	/// <summary>
	/// xUnit makes a new test class instance for each test but hands every one the same fixture, so
	/// all tests drive one city.
	/// </summary>
	public JobsSocialTests(City shared)
	{
		city = shared.city;
	}

	static string Text(Component c, string child)
	{
		return c.transform.Find(child).GetComponent<Text>().text;
	}

	/// <summary>
	/// Tips are matched by their text. Waiting for the last tip to vanish first keeps Tip from
	/// matching a stale tip left by an earlier step.
	/// </summary>
	void NoTip()
	{
		city.Until(() => Panel<TipSys>() == null, "the last tip to go");
	}

	void Tip(string text)
	{
		// The label is matched with its quotes, in the form Screen prints txtContent.
		city.Until(() => city.Screen().Contains("txtContent \"" + text + "\""), "tip " + text);
	}

	// the friends screen with the server's lists, on tab 1..4
	SocialFD Social(int tab)
	{
		city.OpenUI("Social");
		// Opening can leave isInitData set from an earlier test, so the wait also needs the panel
		// itself. The frames give the rows time to be built before and after the tab switch.
		city.Until(() => DataPort.social.isInitData && Panel<SocialFD>() != null, "the friends' data");
		city.Frames(2);
		Panel<SocialFD>().display(tab);
		city.Frames(2);
		return Panel<SocialFD>();
	}

	/// <summary>
	/// Closes the named views in the order given, then waits five frames and for any tip to go.
	/// This returns the shared city to its resting state for the next test.
	/// </summary>
	void Close(params string[] views)
	{
		foreach (string view in views)
			MainController.CloseUI(view);
		city.Frames(5);
		NoTip();
	}

	static string[] Names<T>(string child) where T : Component
	{
		// Reads the named child label of every active T. Inactive ones are skipped, so rows hidden
		// after an action are not counted, and the order is unspecified.
		return Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy).Select(c => Text(c, child)).ToArray();
	}

	[Fact]
	public void FindFriends_TheRefreshListsPlayers_ASearchReplacesThem_ABlankSearchAsksNothing()
	{
		Social(2);
		Social_AddMyFriends add = Panel<Social_AddMyFriends>();
		add.display(true);
		city.Until(() => Names<Social_AddMyFriends_Item>("txt_name").Length == 2, "the recommended players");
		Assert.True(city.Screen().Contains("myUidTxt \"My ID: 10001\""), city.Screen());
		Assert.Equal(new[] { "Stranger", "Wanderer" }, Names<Social_AddMyFriends_Item>("txt_name").OrderBy(n => n));

		InputField search = add.transform.Find("input").GetComponent<InputField>();
		// A search of spaces only must not reach the server: no Social.search is recorded and the
		// two recommended rows stay.
		search.text = "   ";
		add.search();
		city.Frames(5);
		Assert.Null(city.LastCommand("Social.search"));
		Assert.Equal(2, Names<Social_AddMyFriends_Item>("txt_name").Length);

		// A real name replaces the recommended rows with the single match, and the command carries
		// the name as typed.
		search.text = "Wanderer";
		add.search();
		city.Until(() => Names<Social_AddMyFriends_Item>("txt_name").Length == 1, "the search's answer");
		Assert.Equal("Wanderer", (string)city.LastCommand("Social.search")["name"]);
		Assert.Equal("Wanderer", Names<Social_AddMyFriends_Item>("txt_name")[0]);
		Close("Social");
	}

	[Fact]
	public void ApplyForAFriend_SendsTheirUid_ShowsTheTipAndTakesThemOffTheList()
	{
		Social(2);
		Panel<Social_AddMyFriends>().display(true);
		city.Until(() => Names<Social_AddMyFriends_Item>("txt_name").Length == 2, "the recommended players");
		// Applying to Wanderer's row sends fid 93001. Comparing through ToString accepts the value
		// whether it was sent as a number or a string.
		Object.FindObjectsOfType<Social_AddMyFriends_Item>().First(i => Text(i, "txt_name") == "Wanderer").makeFriendAskFor();
		Tip("Friend request sent");
		Assert.Equal("93001", city.LastCommand("Social.applyFriend")["fid"].ToString());
		Assert.Equal(new[] { "Stranger" }, Names<Social_AddMyFriends_Item>("txt_name"));
		Close("Social");
	}

	[Fact]
	public void FriendRequest_AgreeingMakesWandererAFriend_RefusingDropsTheRequestOnly()
	{
		Social(3);
		Social_Notice_Item request = Object.FindObjectsOfType<Social_Notice_Item>().First(i => Text(i, "txt_name") == "Wanderer");
		// Agreeing posts the request's id, 76001, and drops the row. The friends tab then lists
		// Wanderer beside Rival.
		request.MakeFriendAgree();
		city.Until(() => !Names<Social_Notice_Item>("txt_name").Contains("Wanderer"), "the request to go");
		Assert.Equal("76001", (string)city.LastCommand("Social.agreeFriend")["id"]);
		Panel<SocialFD>().display(1);
		city.Frames(2);
		Assert.Equal(new[] { "Rival", "Wanderer" }, Names<Social_MyFriends_Item>("txt_name").OrderBy(n => n));
		Close("Social");

		// Reopening the screen fetches the lists again, and Wanderer's request appears once more.
		// Refusing it posts the same id and leaves Rival as the only friend and the only notice.
		Social(3);
		Object.FindObjectsOfType<Social_Notice_Item>().First(i => Text(i, "txt_name") == "Wanderer").MakeFriendCancel();
		city.Until(() => !Names<Social_Notice_Item>("txt_name").Contains("Wanderer"), "the request to go");
		Assert.Equal("76001", (string)city.LastCommand("Social.refuseFriend")["id"]);
		Assert.Equal(new[] { "Rival" }, Names<Social_Notice_Item>("txt_name"));
		Assert.Equal(new[] { "Rival" }, DataPort.social.Friends.Select(f => f.name));
		Close("Social");
	}

	[Fact]
	public void DeleteAFriend_CancellingKeepsThem_ConfirmingSendsDelFriendAndEmptiesTheList()
	{
		Social(1);
		// Panel finds the single friend row. Cancelling the question must send no Social.delFriend
		// and keep Rival listed.
		Panel<Social_MyFriends_Item>().delFriend();
		city.Until(() => Panel<TipDialog>() != null, "the question");
		Assert.Contains("txtContent \"Remove this friend?\"", city.Screen());
		Panel<TipDialog>().OnClickCancel();
		city.Until(() => Panel<TipDialog>() == null, "the question to close");
		Assert.Null(city.LastCommand("Social.delFriend"));
		Assert.Equal(new[] { "Rival" }, Names<Social_MyFriends_Item>("txt_name"));

		Panel<Social_MyFriends_Item>().delFriend();
		city.Until(() => Panel<TipDialog>() != null, "the question");
		Panel<TipDialog>().OnClickEnter();
		// The notFriends element shows once the list is empty, and this marks the deletion done.
		city.Until(() => city.Screen().Contains("notFriends"), "the empty friends list");
		Assert.Equal("10002", (string)city.LastCommand("Social.delFriend")["fid"]);
		Assert.Empty(Names<Social_MyFriends_Item>("txt_name"));
		Close("Social");
	}

	[Fact]
	public void Stamina_GivingGreysTheButtonAndASecondGiftIsRefused_AskingTwiceIsRefused()
	{
		Social(1);
		Social_MyFriends_Item rival = Panel<Social_MyFriends_Item>();
		rival.sendAction();
		Tip("Sent");
		Assert.Equal("10002", (string)city.LastCommand("Social.sendAction")["fids"]);
		Assert.False(rival.transform.Find("btn_action").GetComponent<Button>().interactable);
		// The sig of the first send is kept. When the second gift is refused, only a tip shows and
		// the last Social.sendAction still has that sig, which proves nothing more was sent.
		string sent = city.LastCommand("Social.sendAction")["sig"].ToString();
		NoTip();
		rival.sendAction();
		Tip("This friend has had your stamina today");
		Assert.Equal(sent, city.LastCommand("Social.sendAction")["sig"].ToString());

		NoTip();
		Panel<Social_MyFriends>().friendGive();
		Tip("Asked your friends for stamina");
		// Asking twice is checked in the same way: the second ask shows a tip and leaves the last
		// Social.requestAction unchanged.
		string asked = city.LastCommand("Social.requestAction")["sig"].ToString();
		NoTip();
		Panel<Social_MyFriends>().friendGive();
		Tip("You just asked: try again in a moment");
		Assert.Equal(asked, city.LastCommand("Social.requestAction")["sig"].ToString());
		Close("Social");
	}

	// Wanderer says something in the world channel; the player's finger on its portrait opens the menu
	TipMenuController WandererMenu(GameClient wanderer)
	{
		city.OpenUI("Chat");
		JsonData said = new JsonData();
		// The comma-separated name field carries the sender's name and its uid 93001, which the
		// menu later acts on. The bubble is found again by its txtName label.
		said["name"] = "Wanderer,12:00,93001,p_1001:0,2,Wanderer";
		said["msg"] = "anyone for the tower?";
		wanderer.Call("Chat.worldChat", said);
		city.Until(() => Object.FindObjectsOfType<ChatBubble>().Any(b => b.transform.Find("txtName") != null && Text(b, "txtName") == "Wanderer"), "the other player's bubble");
		return Portrait();
	}

	TipMenuController Portrait()
	{
		// Last takes the newest of Wanderer's bubbles, since the shared chat can keep bubbles from
		// earlier tests. The click goes to the portrait's CommonCell with pointerPress set to it,
		// as a tap would.
		ChatBubble bubble = Object.FindObjectsOfType<ChatBubble>().Last(b => b.transform.Find("txtName") != null && Text(b, "txtName") == "Wanderer");
		GameObject head = bubble.transform.Find("headIcon/CommonCell(Clone)").gameObject;
		head.GetComponent<CommonCell>().OnPointerClick(new PointerEventData(EventSystem.current) { pointerPress = head });
		city.Until(() => Panel<TipMenuController>() != null, "the player menu");
		return Panel<TipMenuController>();
	}

	[Fact]
	public void BlockAPlayer_FromTheirPortraitsMenu_TheMenuThenOffersNoBlock()
	{
		using (GameClient wanderer = new GameClient("127.0.0.1", GameVO.Port, "wanderer"))
		{
			// A non-null reply to Main.test shows the wanderer client is connected before it
			// speaks.
			Assert.NotNull(wanderer.Call("Main.test", null));
			TipMenuController menu = WandererMenu(wanderer);
			Assert.True(menu.transform.Find("BtnBlack").gameObject.activeSelf);
			menu.OnClickBlack();
			Tip("Added to your block list");
			Assert.Equal("93001", (string)city.LastCommand("Social.addBlack")["fid"]);
			// The block reaches both the server (Social.addBlack with fid 93001) and the local
			// block list checked by CheckInBlack.
			Assert.True(DataPort.social.CheckInBlack("93001"));

			city.Until(() => Panel<TipMenuController>() == null, "the menu to close");
			menu = Portrait();
			// Once Wanderer is blocked, the menu hides both block and private chat but still
			// offers user info.
			Assert.False(menu.transform.Find("BtnBlack").gameObject.activeSelf);
			Assert.False(menu.transform.Find("BtnPrivateChat").gameObject.activeSelf);
			Assert.True(menu.transform.Find("BtnUserInfo").gameObject.activeSelf);
			Close("TipMenu", "Chat");
		}
	}

	[Fact]
	public void FlowersForAPlayerWhoIsNoFriend_AskUserInfo_AndOpenTheSendFlowerScreenWithThem()
	{
		using (GameClient wanderer = new GameClient("127.0.0.1", GameVO.Port, "wanderer"))
		{
			Assert.NotNull(wanderer.Call("Main.test", null));
			WandererMenu(wanderer).OnClickSendFlower();
			// Wanderer is no friend, so the screen is filled after a Social.userInfo request for
			// fid 93001. The wait needs Wanderer's name drawn before checking the flower count of
			// 4.
			city.Until(() => Panel<SocialSendFlowerController>() != null && city.Screen().Contains("txtName \"Wanderer\""), "the send-flower screen");
			Assert.Equal("93001", (string)city.LastCommand("Social.userInfo")["fid"]);
			Assert.Contains("txtFlower \"4\"", city.Screen());
			Close("SocialSendFlower", "Chat");
		}
	}

	[Fact]
	public void Unblock_TheBlockListsRowSendsRemoveBlackAndGoes()
	{
		Social(4);
		Assert.Equal(new[] { "Grumble" }, Names<Social_Black_Item>("txt_name"));
		Panel<Social_Black_Item>().OnClickRemove();
		city.Until(() => Names<Social_Black_Item>("txt_name").Length == 0, "the row to go");
		// The fid of removeBlack is read as an int, while CheckInBlack takes the uid as a string.
		Assert.Equal(76010, (int)city.LastCommand("Social.removeBlack")["fid"]);
		Assert.False(DataPort.social.CheckInBlack("76010"));
		Close("Social");
	}

	[Fact]
	public void FlowerRecords_ListReceivedAndSent_TheRareTabMarksReadOnce()
	{
		Social(1);
		Panel<Social_MyFriends>().OnClickFlowerRecord();
		city.Until(() => Panel<SocialFlowerRecordCell>() != null, "the records");
		Assert.NotNull(city.LastCommand("Social.flowerLog"));
		SocialFlowerRecordController records = Panel<SocialFlowerRecordController>();
		Assert.Equal("Rival", Text(Panel<SocialFlowerRecordCell>(), "txtName"));
		Assert.True(Panel<SocialFlowerRecordCell>().transform.Find("btnGive").gameObject.activeSelf);

		// Opening tab 2 sends Social.flowerRead and shows txtRecordInfo. Coming back to it after
		// tab 3 must not send it again, which the unchanged sig proves.
		records.OnClickTab(2);
		city.Until(() => city.LastCommand("Social.flowerRead") != null, "the mark-read");
		Assert.True(records.transform.Find("txtRecordInfo").gameObject.activeSelf);
		string read = city.LastCommand("Social.flowerRead")["sig"].ToString();
		records.OnClickTab(3);
		city.Frames(2);
		Assert.Equal("You gave flowers to <color=#ffcb3f>[Rival]</color>", Text(Panel<SocialFlowerRecordCell>(), "txtName"));
		records.OnClickTab(2);
		city.Frames(5);
		Assert.Equal(read, city.LastCommand("Social.flowerRead")["sig"].ToString());
		Close("SocialFlowerRecord", "Social");
	}

	[Fact]
	public void FlowerRanking_RefreshesTheList_TheWeeklyRewardIsClaimedOnce_TheWeeksEndAsksTheNext()
	{
		Social(1);
		Panel<Social_MyFriends>().OnClickFlowerRecord();
		city.Until(() => Panel<SocialFlowerRecordController>() != null, "the records");
		Panel<SocialFlowerRecordController>().OnClickFlowerRank();
		// Opening the ranking sends both Social.Open and Social.RefreshRank. Waiting for
		// Wanderer's name ensures the refreshed list has been drawn.
		city.Until(() => Panel<TipFlowerRanking>() != null && city.LastCommand("Social.RefreshRank") != null && city.Screen().Contains("txtName \"Wanderer\""), "the refreshed ranking");
		TipFlowerRanking ranking = Panel<TipFlowerRanking>();
		Assert.NotNull(city.LastCommand("Social.Open"));
		Assert.Equal("50", Text(ranking, "txt_prizeNum"));
		Button claim = ranking.transform.Find("btn_get").GetComponent<Button>();
		Assert.True(claim.interactable);

		ranking.OnClickGetBox();
		// Claiming greys the button, sends Social.GetAward and relabels the button Claimed.
		city.Until(() => !claim.interactable, "the reward claimed");
		Assert.NotNull(city.LastCommand("Social.GetAward"));
		Assert.Equal("Claimed", Text(ranking, "txt_btnGet"));

		// The client goes on to send Social.ResetAward and updates the countdown label. The test
		// waits for both rather than asserting at once.
		city.Until(() => city.LastCommand("Social.ResetAward") != null && Text(ranking, "txt_time").Contains("6天"), "the next week's end");
		Close("TipFlowerRanking", "SocialFlowerRecord", "Social");
	}

	// the world boss panel (WorldBoss.init afresh) and its help panel on that tab
	WorldBossHelp BossHelp(int tab)
	{
		// The sig of the last WorldBoss.init is noted so the wait below needs a newer one. Without
		// it, a reply left by an earlier test would pass straight away.
		string before = city.LastCommand("WorldBoss.init") == null ? null : city.LastCommand("WorldBoss.init")["sig"].ToString();
		city.OpenUI("WorldBoss");
		city.Until(() => city.LastCommand("WorldBoss.init") != null && city.LastCommand("WorldBoss.init")["sig"].ToString() != before && DataPort.worldBoss.userWorldBossRank != null, "today's boss");
		city.Frames(5);
		Panel<WorldBossController>().OnClickHelp();
		city.Until(() => Panel<WorldBossHelp>() != null && Panel<WorldBossMyFriendsCell>() != null, "the help panel");
		// Tab 1 is where the panel opens, so only other tabs are clicked.
		if (tab != 1)
			Panel<WorldBossHelp>().OnClickTab(tab);
		city.Frames(2);
		return Panel<WorldBossHelp>();
	}

	[Fact]
	public void WorldBossInviteAll_SendsInviteOnceForFriends_ItsReplyUsesTheInvitesUp_SoOneFriendIsRefused()
	{
		BossHelp(1);
		Panel<WorldBossMyFriends>().OnClickInviteAll();
		Tip("All your friends are invited");
		// Inviting all friends sends invite_once with type 1; the guild test expects type 0. Its
		// reply leaves invite at 5, after which a single invite is refused on the client and no
		// WorldBoss.invite is sent.
		Assert.Equal(1, (int)city.LastCommand("WorldBoss.invite_once")["type"]);
		Assert.Equal(5, DataPort.worldBoss.userWorldBossRank.invite);
		NoTip();
		Panel<WorldBossMyFriendsCell>().OnClickInvite();
		Tip("No invites left today");
		Assert.Null(city.LastCommand("WorldBoss.invite"));
		Close("WorldBossHelp", "WorldBoss");
	}

	[Fact]
	public void WorldBossInvitations_ListWhoAskedAndTellTheServerTheyWereSeen_ClearEmptiesThem()
	{
		WorldBossHelp help = BossHelp(2);
		city.Until(() => Panel<WorldBossInviteCell>() != null, "the invitations");
		Assert.Equal("Wanderer invites you to fight the world boss", Text(Panel<WorldBossInviteCell>(), "txtInfo"));
		// Showing a tab tells the server it was seen through closeReds, with type 1 for
		// invitations and type 2 for help records.
		city.Until(() => city.LastCommand("WorldBoss.closeReds") != null && (int)city.LastCommand("WorldBoss.closeReds")["type"] == 1, "the invitations seen");
		Panel<WorldBossInvite>().OnClickClear();
		city.Until(() => city.LastCommand("WorldBoss.clear_invite") != null && Panel<WorldBossInviteCell>() == null, "the list cleared");
		Assert.Empty(DataPort.worldBoss.queueNotSortInviteLog);
		// txtNoLog is shown through its scale, so a scale of 1 means the empty-list notice is
		// visible.
		Assert.Equal(1f, Panel<WorldBossInvite>().transform.Find("txtNoLog").localScale.x);

		help.OnClickTab(3);
		city.Until(() => Panel<WorldBossHelpRecordCell>() != null, "the help records");
		Assert.Equal("Wanderer helped you with 3200 damage", Text(Panel<WorldBossHelpRecordCell>(), "txtInfo"));
		city.Until(() => (int)city.LastCommand("WorldBoss.closeReds")["type"] == 2, "the records seen");
		Panel<WorldBossHelpRecord>().OnClickClear();
		city.Until(() => city.LastCommand("WorldBoss.clear_worldboss") != null && Panel<WorldBossHelpRecordCell>() == null, "the records cleared");
		Assert.Empty(DataPort.worldBoss.queueNotSortLog);
		Close("WorldBossHelp", "WorldBoss");
	}
}

/// <summary>
/// The world boss's help with a main city of its own: a guild joined, a fight entered.
/// </summary>
[Collection("engine")]
public class JobsSocialBossTests
{
	[Fact]
	public void WorldBossGuildInvite_AfterJoiningAGuild_SendsInviteOnceForTheGuild()
	{
		using (MainCity own = new MainCity())
		{
			JoinDawn(own);
			own.OpenUI("WorldBoss");
			own.Until(() => DataPort.worldBoss.userWorldBossRank != null, "today's boss");
			Object.FindObjectOfType<WorldBossController>().OnClickHelp();
			own.Until(() => Object.FindObjectOfType<WorldBossMyFriends>() != null, "the help panel");
			Object.FindObjectOfType<WorldBossMyFriends>().OnClickGuildInvite();
			own.Until(() => own.Screen().Contains("txtContent \"Your guild members are invited\""), "the guild invited");
			// Inviting the guild sends invite_once with type 0.
			Assert.Equal(0, (int)own.LastCommand("WorldBoss.invite_once")["type"]);
		}
	}

	[Fact]
	public void WorldBossHelpFight_FromAnInvitation_AcceptsThatPlayersBoss_TheDamageReachesTheServer()
	{
		using (MainCity own = new MainCity())
		{
			own.OpenUI("WorldBoss");
			own.Until(() => DataPort.worldBoss.userWorldBossRank != null, "today's boss");
			Object.FindObjectOfType<WorldBossController>().OnClickHelp();
			own.Until(() => Object.FindObjectOfType<WorldBossHelp>() != null, "the help panel");
			Object.FindObjectOfType<WorldBossHelp>().OnClickTab(2);
			own.Until(() => Object.FindObjectOfType<WorldBossInviteCell>() != null, "the invitations");
			Object.FindObjectOfType<WorldBossInviteCell>().OnClickGoto();
			own.Until(() => Object.FindObjectOfType<WorldBossReadyFight>() != null && own.Screen().Contains("cellParent(Clone)"), "the ready screen");
			own.Frames(10);
			// the ready screen's go button takes the line-up as it stands (no formation dialog)
			Object.FindObjectOfType<WorldBossReadyFight>().OnClickFight();
			own.Until(() => GameInfo.isStartFight, "the boss fight");
			Assert.Equal(93001, (int)own.LastCommand("WorldBoss.accept")["fid"]);
			Assert.True(GameInfo.fightSType.isBossWorldHelp);
			Camera.main.GetComponent<FightEntrance>().OnClickAuto();

			// The fight runs on auto for at most 120 seconds of game time. The boss's point total
			// is sampled each frame while FightTypeBoss is valid, so hurt ends as the last value
			// seen, which endfight must report.
			float end = Time.time + 120;
			float hurt = 0;
			while (own.LastCommand("WorldBoss.endfight") == null && Time.time < end)
			{
				own.Frames(1);
				if (FightTypeBoss.isValid)
					hurt = FightTypeBoss.I.point;
			}
			JsonData payload = own.LastCommand("WorldBoss.endfight");
			Assert.True(hurt > 0);
			// The reported damage is parsed back to a float and must equal the last value the
			// fight showed. It goes with Wanderer's uid as fid.
			Assert.Equal(hurt, float.Parse(payload["hurt"].ToString()));
			Assert.Equal("93001", payload["fid"].ToString());
			own.Until(() => own.Screen().Contains("FRContentBossWorldHelp(Clone)"), "the result panel");
		}
	}

	static GameClient Wanderer()
	{
		// A new client per test signs in as wanderer. A non-null reply to Main.test shows it is
		// connected.
		GameClient client = new GameClient("127.0.0.1", GameVO.Port, "wanderer");
		Assert.NotNull(client.Call("Main.test", null));
		return client;
	}

	// the guild list's first guild, Dawn (its reply carries the player's gid and the guild's boss up today)
	static void JoinDawn(MainCity own)
	{
		own.OpenUI("GuildMain");
		own.Until(() => Object.FindObjectOfType<Guild_ListCell>() != null, "the guild list");
		Object.FindObjectOfType<Guild_ListCell>().OnClickApply();
		// Joining is taken as done once the player's gid is no longer zero.
		own.Until(() => DataPort.user.data.gid != 0, "the guild joined");
	}

	[Fact]
	public void ClosePrivateChat_SendsCloseChat_TheConversationLeavesTheListAndItsPaneCloses()
	{
		using (MainCity own = new MainCity())
		using (GameClient wanderer = Wanderer())
		{
			JsonData said = new JsonData();
			said["name"] = "Wanderer,12:00,p_1001:0,2";
			said["msg"] = "are you free for the tower?";
			// The message is addressed to fid 10001, the uid the find-friends screen shows as the
			// player's own.
			said["fid"] = "10001";
			wanderer.Call("Chat.privateChat", said);
			own.OpenUI("Chat");
			Object.FindObjectOfType<ChatAll>().clickBtn(3);
			own.Until(() => Object.FindObjectOfType<ChatPrivateIconCell>() != null, "the conversation list");
			Object.FindObjectOfType<ChatPrivateIconCell>().OnChangedValue(true);
			ChatPrivateController talk = Object.FindObjectOfType<ChatPrivateController>();
			// Selecting the conversation's icon opens it. The name label with its level shows that
			// the pane has loaded.
			own.Until(() => talk.nameText.text == "Wanderer Lv.20", "the conversation");
			Assert.True(talk.transform.Find("btnClose").gameObject.activeSelf);

			talk.OnClickClose();
			own.Until(() => own.LastCommand("Chat.closeChat") != null && Object.FindObjectOfType<ChatPrivateIconCell>() == null, "the conversation closed");
			// Closing sends the other player's uid and removes channel 93001 from the chat data,
			// and the pane under ChatPrivatePanel hides.
			Assert.Equal("93001", own.LastCommand("Chat.closeChat")["fid"].ToString());
			Assert.DoesNotContain(DataPort.chat.ListChatUserPrivate, c => c.channel == "93001");
			Assert.False(talk.transform.Find("ChatPrivatePanel").gameObject.activeSelf);
		}
	}

	[Fact]
	public void GuildBossReminder_HiddenWithoutAGuild_InTheGuildItAsksCheckRemindAndGoesToTheGuildsBoss()
	{
		using (MainCity own = new MainCity())
		{
			own.OpenUI("Chat");
			// Without a guild, the guild boss button is hidden. After JoinDawn the same check
			// expects it shown.
			Assert.False(Object.FindObjectOfType<ChatAll>().transform.Find("guildBossButton").gameObject.activeSelf);
			MainController.CloseUI("Chat");
			own.Frames(5);

			JoinDawn(own);
			own.OpenUI("Chat");
			ChatAll chat = Object.FindObjectOfType<ChatAll>();
			Assert.True(chat.transform.Find("guildBossButton").gameObject.activeSelf);
			chat.OnClickGuildBoss();
			own.Until(() => Object.FindObjectOfType<TipDialog>() != null && own.Screen().Contains("txtContent \"Player, the guild boss is up: go and fight it?\""), "the question");
			Assert.NotNull(own.LastCommand("GuildBoss.checkRemind"));
			Object.FindObjectOfType<TipDialog>().OnClickEnter();
			own.Until(() => Object.FindObjectOfType<GuildBossController>() != null, "the guild's boss");
			// Confirming the question opens the guild boss screen and closes the chat.
			Assert.Null(Object.FindObjectOfType<ChatAll>());
		}
	}

	[Fact]
	public void WorldBossChatLink_AGuildMatesInviteComesAsALink_ItAsksAcceptCheckAndOpensTheReadyScreenForThatPlayer()
	{
		using (MainCity own = new MainCity())
		using (GameClient wanderer = Wanderer())
		{
			JoinDawn(own);
			own.OpenUI("Chat");
			Object.FindObjectOfType<ChatAll>().clickBtn(2);
			own.Frames(5);
			JsonData invite = new JsonData();
			// Wanderer's type 0 invite goes to the guild channel as a link bubble, which the test
			// finds by its sender's name.
			invite["type"] = 0;
			wanderer.Call("WorldBoss.invite_once", invite);
			own.Until(() => own.Screen().Contains("textCell(Clone) \"come and help me beat the world boss!\""), "the link in the guild channel");
			ChatBubble link = Object.FindObjectsOfType<ChatBubble>().First(b => b.transform.Find("txtName") != null && b.transform.Find("txtName").GetComponent<Text>().text.StartsWith("Wanderer"));
			link.OnClickJump();
			own.Until(() => Object.FindObjectOfType<WorldBossReadyFight>() != null, "the ready screen");
			// Following the link sends accept_check with Wanderer's uid before the ready screen
			// opens.
			Assert.Equal("93001", own.LastCommand("WorldBoss.accept_check")["fid"].ToString());
			// the helper's place shows for another player's boss
			own.Until(() => own.Screen().Contains("cellParent(Clone)"), "the day's bonus heroes");
			Assert.Equal(1f, Object.FindObjectOfType<WorldBossReadyFight>().transform.Find("items").localScale.x);
		}
	}
}
