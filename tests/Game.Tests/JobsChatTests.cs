/*
 * Checks chat with another player, using a second real client logged in as the stored account
 * "wanderer" on the same game server. Wanderer connects and confirms Main.test, Said builds a name
 * and msg payload, and Pushed reads what the server pushed to that client. Text, Bubble and
 * Portrait find the chat bubbles on screen and fake a finger on their portrait. The tests cover
 * the player menu and card, starting and sending a private chat, an unread private conversation,
 * and both directions of guild chat. Each waits with city.Until because every step is a round trip
 * through the server.
 */
using System.Linq;
using LitJson;
using Servers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The chat with another player: the stored account "wanderer" (uid 93001, guild 301) on its own client,
/// connected to the same game server, whose chat commands the server passes on to the player.
/// </summary>
[Collection("engine")]
public class JobsChatTests
{
	static GameClient Wanderer()
	{
		GameClient client = new GameClient("127.0.0.1", GameVO.Port, "wanderer");
		// Each test starts only after this client's Main.test call got an answer, before any chat
		// command is sent from it.
		Assert.NotNull(client.Call("Main.test", null));
		return client;
	}

	static JsonData Said(string name, string msg)
	{
		JsonData d = new JsonData();
		d["name"] = name;
		d["msg"] = msg;
		return d;
	}

	static JsonData Pushed(GameClient client, string name)
	{
		// The read is taken under the list's lock. LastOrDefault gives the newest push with that
		// key, or null before one arrives, and the Until waits below treat null as "not yet".
		lock (client.Pushes)
			return client.Pushes.Where(p => p.Key == name).Select(p => p.Value).LastOrDefault();
	}

	static string Text(Component c, string child)
	{
		Transform t = c.transform.Find(child);
		// A missing child gives null instead of throwing, so Bubble can test every ChatBubble,
		// including ones without that child.
		return t == null ? null : t.GetComponent<Text>().text;
	}

	static ChatBubble Bubble(string name)
	{
		// The first bubble whose txtName reads the given name wins; null if there is none, which
		// the waits poll on.
		return Object.FindObjectsOfType<ChatBubble>().FirstOrDefault(b => Text(b, "txtName") == name);
	}

	// a finger on the bubble's portrait
	static void Portrait(ChatBubble bubble)
	{
		GameObject head = bubble.transform.Find("headIcon/CommonCell(Clone)").gameObject;
		// The click is built by hand with pointerPress set to the portrait itself, the object the
		// pointer pressed.
		head.GetComponent<CommonCell>().OnPointerClick(new PointerEventData(EventSystem.current) { pointerPress = head });
	}

	[Fact]
	public void PlayerCard_YourOwnPortraitOpensNothing_AnotherPlayersOpensTheMenuWhoseInfoShowsTheirCard()
	{
		using (MainCity city = new MainCity())
		using (GameClient wanderer = Wanderer())
		{
			city.OpenUI("Chat");
			ChatAll chat = Object.FindObjectOfType<ChatAll>();
			city.Until(() => chat.CurChannel == "world", "the world channel");
			chat.input.text = "hello all";
			chat.OnClickSendWorld();
			// The player's own message must come back as a bubble before its portrait can be
			// clicked.
			city.Until(() => Object.FindObjectsOfType<ChatBubble>().Any(b => Text(b, "textCell(Clone)") == "hello all"), "the player's bubble");
			Portrait(Object.FindObjectsOfType<ChatBubble>().First(b => Text(b, "textCell(Clone)") == "hello all"));
			city.Frames(5);
			// Clicking your own portrait opens no menu; five frames leave time for one to appear
			// before checking that none did.
			Assert.Null(Object.FindObjectOfType<TipMenuController>());

			// The name field packs comma-separated values, and the bubble's txtName shows
			// "Wanderer" from it, which Bubble then finds.
			wanderer.Call("Chat.worldChat", Said("Wanderer,12:00,93001,p_1001:0,2,Wanderer", "anyone for the tower?"));
			city.Until(() => Bubble("Wanderer") != null, "the other player's bubble");
			Assert.Equal("anyone for the tower?", Text(Bubble("Wanderer"), "textCell(Clone)"));
			Portrait(Bubble("Wanderer"));
			city.Until(() => Object.FindObjectOfType<TipMenuController>() != null, "the player menu");
			Object.FindObjectOfType<TipMenuController>().OnClickUserInfo();
			// The card counts as shown only once its fight value 2400 is on screen, not as soon as
			// the TipUserInfo object exists.
			city.Until(() => Object.FindObjectOfType<TipUserInfo>() != null && city.Screen().Contains("txtFight \"2400\""), "the player's card");
			// The card was asked for with ouid 93001, the other player's uid.
			Assert.Equal("93001", city.LastCommand("Chat.GetChatPlayerData")["ouid"].ToString());
			Assert.Equal("Wanderer", Text(Object.FindObjectOfType<TipUserInfo>(), "txtName"));
		}
	}

	[Fact]
	public void PrivateChat_FromTheMenuTheConversationOpens_AnEmptyLineIsRefused_AMessageReachesTheOtherPlayer()
	{
		using (MainCity city = new MainCity())
		using (GameClient wanderer = Wanderer())
		{
			city.OpenUI("Chat");
			wanderer.Call("Chat.worldChat", Said("Wanderer,12:00,93001,p_1001:0,2,Wanderer", "anyone for the tower?"));
			city.Until(() => Bubble("Wanderer") != null, "the other player's bubble");
			Portrait(Bubble("Wanderer"));
			city.Until(() => Object.FindObjectOfType<TipMenuController>() != null, "the player menu");
			// Choosing private chat sends Chat.privateChat with fid 93001 and adds the
			// conversation to the private tab.
			Object.FindObjectOfType<TipMenuController>().OnClickPrivateChat();
			city.Until(() => Object.FindObjectOfType<ChatPrivateIconCell>() != null, "the conversation in the private tab");
			Assert.Equal("93001", city.LastCommand("Chat.privateChat")["fid"].ToString());

			Object.FindObjectOfType<ChatPrivateIconCell>().OnChangedValue(true);
			ChatPrivateController talk = Object.FindObjectOfType<ChatPrivateController>();
			Assert.Equal("Wanderer Lv.20", talk.nameText.text);
			// The input is still empty here, so this send must be refused with the "Please enter a
			// message" tip.
			talk.OnClickSendPrivate();
			city.Frames(5);
			Assert.Contains("Please enter a message", city.Screen());

			talk.transform.Find("input").GetComponent<InputField>().text = "count me in";
			talk.OnClickSendPrivate();
			// The server push reaching the wanderer proves delivery; the own bubble is checked
			// separately.
			city.Until(() => Pushed(wanderer, "privateChat") != null, "the message at the other player");
			city.Until(() => city.Screen().Contains("textCell(Clone) \"count me in\""), "the message's bubble");
			JsonData pushed = Pushed(wanderer, "privateChat");
			// The push carries the sender's name, Player, and the text nested under Chat.msg.
			Assert.Equal("Player", pushed["userName"].ToString());
			Assert.Equal("count me in", pushed["Chat"]["msg"].ToString());
		}
	}

	[Fact]
	public void PrivateChatList_AnotherPlayersMessageIsListedUnread_PickingItShowsTheMessage()
	{
		using (MainCity city = new MainCity())
		using (GameClient wanderer = Wanderer())
		{
			JsonData said = Said("Wanderer,12:00,p_1001:0,2", "are you free for the tower?");
			said["fid"] = "10001";
			// The message goes out before the chat opens, so it is already stored when the list is
			// fetched with Chat.getPrivateChat.
			wanderer.Call("Chat.privateChat", said);
			city.OpenUI("Chat");
			ChatAll chat = Object.FindObjectOfType<ChatAll>();
			// Index 3 is the private tab, where the conversation list lives.
			chat.clickBtn(3);
			city.Until(() => Object.FindObjectOfType<ChatPrivateIconCell>() != null, "the conversation list");
			ChatPrivateIconCell cell = Object.FindObjectOfType<ChatPrivateIconCell>();
			Assert.Equal("Wanderer", Text(cell, "nameText"));
			// An unread conversation shows redTip; selecting it below must both show the text and
			// clear the mark.
			Assert.True(cell.transform.Find("redTip").gameObject.activeSelf);
			Assert.NotNull(city.LastCommand("Chat.getPrivateChat"));

			cell.OnChangedValue(true);
			city.Until(() => city.Screen().Contains("textCell(Clone) \"are you free for the tower?\""), "the message");
			Assert.False(cell.transform.Find("redTip").gameObject.activeSelf);
		}
	}

	[Fact]
	public void GuildChat_AMemberOfTheGuildHearsTheOtherAndIsHeard()
	{
		using (MainCity city = new MainCity())
		using (GameClient wanderer = Wanderer())
		{
			city.OpenUI("GuildMain");
			city.Until(() => Object.FindObjectsOfType<Guild_ListCell>().Length == 2, "the guild list");
			// Of the two listed guilds, "Dawn" is chosen; the wait on gid 301 confirms the join,
			// putting the player in the wanderer's guild.
			System.Array.Find(Object.FindObjectsOfType<Guild_ListCell>(), c => Text(c, "txt_name") == "Dawn").OnClickApply();
			city.Until(() => DataPort.user.data.gid == 301, "the guild joined");

			city.OpenUI("Chat");
			ChatAll chat = Object.FindObjectOfType<ChatAll>();
			// Index 2 is the guild channel; "Online: 2" counts both members.
			chat.clickBtn(2);
			city.Until(() => city.Screen().Contains("TxtOnlineNum \"Online: 2\""), "the guild's players online");

			wanderer.Call("Chat.guildChat", Said("Wanderer,12:00,93001,p_1001:0,2", "guild boss at nine"));
			city.Until(() => city.Screen().Contains("textCell(Clone) \"guild boss at nine\""), "the other member's message");

			ChatList guild = chat.guildChannel;
			guild.transform.Find("input").GetComponent<InputField>().text = "I will be there";
			// SendGuild reads the guild channel's own input child, filled on the line above.
			guild.SendGuild();
			city.Until(() => Pushed(wanderer, "guildChat") != null, "the message at the other member");
			city.Until(() => city.Screen().Contains("textCell(Clone) \"I will be there\""), "the message's bubble");
			Assert.Equal("I will be there", Pushed(wanderer, "guildChat")["msg"].ToString());
		}
	}
}
