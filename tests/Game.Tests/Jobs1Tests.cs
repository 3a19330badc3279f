using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class Jobs1Tests
{
	[Fact]
	public void Recharge_APackIsAskedOfTheServer_UnpaidItGrantsNoSpar()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Charge");
			Assert.Contains("title \"US$4.99\"", city.Screen());
			Assert.Contains("info \"300 spar\\nbonus 30 spar\"", city.Screen());

			UnityEngine.Object.FindObjectsOfType<ChargeCell>().First(c => c.BaseCharge != null && c.BaseCharge.id == 2).getSpar();
			city.Until(() => city.LastCommand("Recharge.RechargeRMB") != null, "Recharge.RechargeRMB");
			city.Frames(10);
			Assert.Equal("2", city.LastCommand("Recharge.RechargeRMB")["id"].ToString());
			Assert.Equal(200, DataPort.user.data.spar);
		}
	}

	[Fact]
	public void WorldChat_AnEmptyLineIsRefused_AMessageGoesToTheServerAndItsBubbleIntoTheWorldChannel()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Chat");
			ChatAll chat = UnityEngine.Object.FindObjectOfType<ChatAll>();
			city.Until(() => chat.CurChannel == "world", "the world channel");
			chat.OnClickSendWorld();
			city.Frames(5);
			Assert.Contains("Please enter a message", city.Screen());

			chat.input.text = "hello all";
			chat.OnClickSendWorld();
			city.Until(() => city.LastCommand("Chat.worldChat") != null, "Chat.worldChat");
			city.Until(() => city.Screen().Contains("chatBubble(Clone)"), "the message's bubble");
			Assert.Contains("txtName \"<color=#da813a>Player</color>", city.Screen());
			Assert.Equal("hello all", city.LastCommand("Chat.worldChat")["msg"].ToString());
		}
	}
}
