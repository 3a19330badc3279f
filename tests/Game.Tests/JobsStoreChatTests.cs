/*
 * Runs the recharge, world chat, exchange shop, item tip and hero draw checks, each in its own
 * MainCity that is disposed when the test ends. Each test opens a panel by name, calls the handler
 * a tap would call, and checks both the refusal case (nothing sent, a tip shown) and the sent case
 * (the command's fields).
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class JobsStoreChatTests
{
	/// <summary>
	/// Reads a shop cell's "price" label, which is how the tests pick cells, by their price.
	/// </summary>
	static string Price(EItemCell cell)
	{
		return cell.transform.Find("price").GetComponent<UnityEngine.UI.Text>().text;
	}

	[Fact]
	public void Recharge_APackIsAskedOfTheServer_UnpaidItGrantsNoSpar()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Charge");
			Assert.Contains("title \"US$4.99\"", city.Screen());
			Assert.Contains("info \"300 spar\\nbonus 30 spar\"", city.Screen());

			// The pack with id 2 asks the server for the top-up. Ten frames later the spar is
			// still 200, because no payment was made.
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
			// Sending starts only once the chat is on the world channel.
			city.Until(() => chat.CurChannel == "world", "the world channel");
			// The input is empty at this point, so the send is refused with a prompt.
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

	[Fact]
	public void Shop_ShortOfSparItOffersTheStore_ABuyGoesToTheServerAndIsConfirmed()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Exchange");
			Assert.Contains("price \"500\"", city.Screen());
			EItemCell[] cells = UnityEngine.Object.FindObjectsOfType<EItemCell>();
			// The 500 cell costs more than the player holds. Its buy sends no Exchange.Buy and
			// offers the store through the "Top up" button.
			cells.First(c => Price(c) == "500").OnClick();
			EBuyCell buy = UnityEngine.Object.FindObjectOfType<EBuyCell>();
			buy.OnBuy();
			city.Frames(5);
			Assert.Null(city.LastCommand("Exchange.Buy"));
			Assert.Contains("txtContent \"Not enough diamonds\"", city.Screen());
			Assert.Contains("txtEnter \"Top up\"", city.Screen());

			// The same buy cell serves the cheaper item picked next, and its buy goes through.
			cells.First(c => Price(c) == "20").OnClick();
			buy.OnBuy();
			city.Until(() => city.LastCommand("Exchange.Buy") != null, "Exchange.Buy");
			city.Until(() => city.Screen().Contains("txtContent \"Bought\""), "the bought tip");
			Assert.Equal(1, (int)city.LastCommand("Exchange.Buy")["id"]);
			Assert.Equal(1, (int)city.LastCommand("Exchange.Buy")["num"]);
		}
	}

	[Fact]
	public void ItemInfo_TappingAnItemsIconShowsItsTip()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Charge");
			ChargeCell cell = UnityEngine.Object.FindObjectsOfType<ChargeCell>().First(c => c.BaseCharge != null);
			cell.GetComponentInChildren<CommonCell>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			city.Until(() => UnityEngine.Object.FindObjectOfType<TipItem>() != null, "the item tip");
			city.Frames(5);
			Assert.Contains("TipItem\n    cellCont", city.Screen());
			Assert.Contains("txtName \"Spar\"", city.Screen());
		}
	}

	[Fact]
	public void Draw_TenWithoutTheSparOffersTheStore_TheFreeOneDrawsAHero()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("ChouCardV2");
			DrawHeroCardV2 draw = UnityEngine.Object.FindObjectOfType<DrawHeroCardV2>();
			// The ten-draw is refused for lack of diamonds and sends no Box.getTenCards. The free
			// single draw then gives hero 1002.
			draw.ClickTenHeroButton();
			city.Frames(5);
			Assert.Null(city.LastCommand("Box.getTenCards"));
			Assert.Contains("txtContent \"Not enough diamonds\"", city.Screen());

			draw.ClickOneHeroButton();
			city.Until(() => city.LastCommand("Box.getOneCard") != null, "Box.getOneCard");
			city.Until(() => city.Screen().Contains("ChouCardAnimEff(Clone)"), "the hero's reveal");
			Assert.NotNull(DataPort.pet.GetUserPetPID(1002));
		}
	}
}
