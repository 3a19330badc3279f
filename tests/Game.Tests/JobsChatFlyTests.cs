/*
 * Checks the world chat's flying messages from end to end. A second client, the stored account
 * "wanderer", sends world messages that the game server passes on to the main city's chat panel.
 * Say builds the worldChat payload, Flying reads which cells are flying now and InWorld searches
 * every ChatBubble for a text. With the toggle off, a message reaches the world channel but never
 * flies. With the toggle on, the preference is saved, a live message flies and leaves the screen,
 * and the timer later flies a past one again.
 */
using System.Linq;
using LitJson;
using Servers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The flying world chat (ChatAll's toggle and timer, ChatFly), with another player's world messages
/// (the stored account "wanderer" on its own client, passed on by the game server).
/// </summary>
[Collection("engine")]
public class JobsChatFlyTests
{
	static void Say(GameClient client, string msg)
	{
		JsonData d = new JsonData();
		d["name"] = "Wanderer,12:00,93001,p_1001:0,2,Wanderer";
		d["msg"] = msg;
		d["isWorldTalk"] = 0;
		client.Call("Chat.worldChat", d);
	}

	// the messages flying across the screen now
	static string[] Flying(ChatAll chat)
	{
		// Only active children named Cell(Clone) count, so cells that are not shown are skipped;
		// an empty array means nothing is flying.
		return chat.chatFly.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name == "Cell(Clone)").Select(t => t.GetComponent<Text>().text).ToArray();
	}

	static bool InWorld(string msg)
	{
		// Find runs twice per bubble; the first call only guards the second against bubbles
		// without a text cell.
		return Object.FindObjectsOfType<ChatBubble>().Any(b => b.transform.Find("textCell(Clone)") != null && b.transform.Find("textCell(Clone)").GetComponent<Text>().text == msg);
	}

	[Fact]
	public void ChatFly_OffNothingFlies_OnAWorldMessageFliesAndThirtySecondsLaterAPastOneFliesAgain()
	{
		using (MainCity city = new MainCity())
		using (GameClient wanderer = new GameClient("127.0.0.1", GameVO.Port, "wanderer"))
		{
			Assert.NotNull(wanderer.Call("Main.test", null));
			city.OpenUI("Chat");
			ChatAll chat = MainCity.Panel<ChatAll>();
			city.Until(() => chat.CurChannel == "world", "the world channel");
			Assert.False(chat.KeyChatFly.isOn);
			Say(wanderer, "anyone for the tower?");
			city.Until(() => InWorld("anyone for the tower?"), "the message in the world channel");
			// Five frames give a wrongly flying message time to appear before the check that none
			// does.
			city.Frames(5);
			Assert.Empty(Flying(chat));

			chat.KeyChatFly.isOn = true;
			// updateKeyChatFly is called by hand after isOn is set, and that call stores "1" under
			// "isChatFly".
			chat.updateKeyChatFly(true);
			Assert.Equal("1", PlayerPrefs.GetString("isChatFly"));
			Say(wanderer, "anyone for the boss?");
			city.Until(() => Flying(chat).Contains("anyone for the boss?"), "the message flying");
			// These three waits must come in this order: the live message flies, the screen
			// empties, then the timer picks a stored message.
			city.Until(() => Flying(chat).Length == 0, "the message off the screen");
			city.Until(() => Flying(chat).Length > 0, "a past world message flying on the timer");
			// The timer may pick either earlier world message, so both are accepted.
			Assert.Contains(Flying(chat)[0], new[] { "anyone for the tower?", "anyone for the boss?" });
		}
	}
}
