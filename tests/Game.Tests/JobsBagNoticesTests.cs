/*
 * Drives main-city panels through the same calls their buttons make. After each action it checks
 * two things: the screen dump, and the last command sent to the server. The panels covered are the
 * bag's item tab, the event notice's show toggle, the friends' stamina notices, the main role's
 * foster and an item's sources tip leading to the shop. Each case builds a MainCity in a using
 * block so its teardown runs even when an assertion throws, and it gives frames or waits between
 * steps so panels build and replies arrive before anything is read. The login-notice case runs
 * without MainCity: it starts the host and the register scene itself, puts the shared static state
 * and environment back in finally, and steps frames with its own loop.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static MainCity;

/// <summary>
/// Jobs from the main city: each panel opens as its main-city button opens it,
/// shows the player's data, and what its button calls sends the command and shows the reply.
/// </summary>
[Collection("engine")]
public class JobsBagNoticesTests
{
	[Fact]
	public void Bag_TheItemsTabShowsTheItemsHeld()
	{
		using (MainCity city = new MainCity())
		{
			MainController.instance.OnClickOpenUI("Bag");
			// The open is not awaited, so frames are given for the bag to build before
			// Panel<Panel_Bag>() looks it up and its tab is switched.
			city.Frames(10);
			Panel<Panel_Bag>().OnClickItem();
			city.Frames(2);

			// GetComponentInChildren returns the first match, so only the first count row of the
			// items tab is read here.
			Cell_BagCount row = Panel<Panel_Bag>().tbView.GetComponentInChildren<Cell_BagCount>();
			// The widget's own text is checked first, then the dump below, so both the cell and
			// the rendered screen must carry the held count 3.
			Assert.Equal("3", row.transform.Find("conts0/cont/CommonCell(Clone)/txtNum").GetComponent<Text>().text);
			Assert.Contains("txtNum \"3\"", city.Screen());
		}
	}

	[Fact]
	public void EventNotice_OpensTheEventItShowsAndStoresTheShowChoice()
	{
		using (MainCity city = new MainCity())
		{
			MainController.instance.OnClickOpenUI("NoticeAct");
			city.Frames(10);
			NoticeAct_Controller notice = Panel<NoticeAct_Controller>();
			// The show toggle starts on, so turning it off below is a change the reply must carry
			// to the server.
			Assert.True(notice.transform.Find("isShow").GetComponent<Toggle>().isOn);

			notice.OnClickRight();
			notice.transform.Find("isShow").GetComponent<Toggle>().isOn = false;
			notice.OnClickOpen();
			// Opening the event leads to the recharge panel, and its price title is what tells the
			// test that the open has finished.
			city.Until(() => city.Screen().Contains("title \"US$0.99\""), "the recharge panel");

			// The unticked toggle reaches the server as isAuto 0 in NoticeAct.updateNoticeAct,
			// sent along with the open.
			Assert.Equal(0, (int)city.LastCommand("NoticeAct.updateNoticeAct")["isAuto"]);
			city.Until(() => !city.Screen().Contains("NoticeAct"), "the notice hidden");
		}
	}

	[Fact]
	public void SocialNotices_CollectAllTakesTheStaminaSent_NothingLeftIsRefused()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Social");
			// The notices page reads the friends' data, so display(3) waits until Social reports
			// its data in.
			city.Until(() => DataPort.social.isInitData, "the friends' data");
			Panel<SocialFD>().display(3);
			city.Frames(2);
			Assert.Contains("txt_name \"Rival\"", city.Screen());

			Social_Notice notices = Panel<Social_Notice>();
			// Collecting all takes the one pending gift: getAction carries its id "1", and today's
			// footer counts 1 of 10.
			notices.OnClickAllGet();
			city.Until(() => city.Screen().Contains("pageFooter \"Collected today: 1/10\""), "the stamina collected");
			Assert.Equal("1", (string)city.LastCommand("Social.getAction")["ids"]);
			Assert.DoesNotContain("txt_name \"Rival\"", city.Screen());

			// The sig of the last getAction is kept; if it is unchanged after the second press, no
			// new request was sent and the refusal came from the client alone.
			string sent = city.LastCommand("Social.getAction")["sig"].ToString();
			notices.OnClickAllGet();
			city.Frames(2);
			Assert.Contains("txtContent \"No stamina to collect\"", city.Screen());
			Assert.Equal(sent, city.LastCommand("Social.getAction")["sig"].ToString());
		}
	}

	[Fact]
	public void MainRoleFoster_RaisesTheGrowForGold_TheNextStageAsksAHigherLevel()
	{
		using (MainCity city = new MainCity())
		{
			// The floor handler takes the pressed button, so the tabBtns2 button is passed as the
			// sender a real click would give.
			MainController.instance.OnClickFloorBtn(MainController.instance.transform.Find("tabBtns2").GetComponent<Button>());
			city.Until(() => Panel<HeroPropertyController_MainRole>() != null, "the main role's panel");
			Panel<HeroPropertyController_MainRole>().OnClickOpenHeroUpgradeFoster();
			// The gold cost 1,000 showing is the sign that the foster view has loaded.
			city.Until(() => city.Screen().Contains("txtGold \"1,000\""), "the foster view");

			Panel<HeroFosterController>().OnFoster();
			city.Until(() => Panel<HeroUpFosterSucceed>() != null, "the success popup");
			// Foster sends Pet.Upgrow with pid 1001, and the reply leaves the role's grow at 2,
			// with the next stage costing 4,000 and needing level 40.
			Assert.Equal(1001, (int)city.LastCommand("Pet.Upgrow")["pid"]);
			Assert.Equal(2, DataPort.user.Role.grow);
			Assert.Contains("txt_goldS \"4,000\"", city.Screen());
			Assert.Contains("txtLvLimit \"Fosters at level 40\"", city.Screen());

			// The same sig check as above: a second foster below level 40 is refused on the
			// client, with no second Pet.Upgrow.
			string sent = city.LastCommand("Pet.Upgrow")["sig"].ToString();
			Panel<HeroFosterController>().OnFoster();
			city.Frames(2);
			Assert.Contains("txtContent \"The hero's level is too low to foster\"", city.Screen());
			Assert.Equal(sent, city.LastCommand("Pet.Upgrow")["sig"].ToString());
		}
	}

	[Fact]
	public void ItemSource_TheGoldBoxTipListsTheShop_ItsRowOpensTheShop()
	{
		using (MainCity city = new MainCity())
		{
			MainController.instance.OnClickOpenUI("Bag");
			city.Frames(10);
			Panel<Panel_Bag>().OnClickItem();
			city.Frames(2);
			// The first CommonCell in the items tab is the gold box the tip then names.
			CommonCell box = Panel<Panel_Bag>().tbView.GetComponentInChildren<CommonCell>();
			// A pointer event with no event system is enough for the cell's click handler to open
			// the tip.
			box.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			city.Until(() => Panel<TipUseGet>() != null, "the gold box's tip");

			Panel<TipUseGet>().ClickGet();
			city.Until(() => Panel<GetWayTo.GetWayCellTo>() != null, "the sources");
			Assert.Contains("txt_name \"Gold box\"", city.Screen());

			// The source row's go-to opens the Exchange shop, where the gold box's price 20 is
			// shown.
			Panel<GetWayTo.GetWayCellTo>().onClickTo();
			city.Until(() => Panel<Exchange>() != null, "the shop");
			Assert.Contains("price \"20\"", city.Screen());
		}
	}

	[Fact]
	public void LoginNotice_ShowsTheNoticeSentWithTheServerList()
	{
		// Without MainCity, the static player, game statics and asset-bundle info are reset by
		// hand here and again in finally, so later tests in the engine collection start from the
		// same state.
		Player.Reset();
		GameStatics.Restore();
		AssetBundles.AssetBundleManager.ResetAssetBundleManagerInfo();
		// Both variables are saved before any change so finally can put them back. The persistent
		// data path is cleared for this run only.
		string[] saved = { Environment.GetEnvironmentVariable("GAME_SETTINGS"), Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") };
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
		Host host = new Host();
		try
		{
			host.Start();
			// StarUtil is reloaded once the host is up and again in finally after the environment
			// is restored, so each time it reads the settings then in force.
			com.pelsalio.starutil.StarUtil.Reload();
			Singleton.CreatBg();
			SceneManager.LoadScene(SceneTable.Register());
			// The register scene's loading sends Account.Init, and the visitor login below sends
			// Account.Start; each wait runs frames until the dump shows the command.
			Frames(() => Player.Dump().Contains("Account.Init"));
			Cover.instance.OnClickVisitorLogin();
			Frames(() => Player.Dump().Contains("Account.Start"));

			Cover.instance.OnClickNotice();
			Frames(() => Object.FindObjectOfType<NoticeCell>() != null);

			string screen = Player.Dump();
			Assert.Contains("titleText \"Welcome to S1\"", screen);
			Assert.Contains("m_Text \"Double gold in the copies this week.\"", screen);
			// The notice came with the server list, so the host's game must have answered
			// World.servers.
			Assert.NotNull(host.game.Last("World.servers"));
		}
		finally
		{
			// The socket server is closed before the host is disposed and the statics reset.
			Server.SocketServer.Close();
			Player.Reset();
			GameStatics.Restore();
			AssetBundles.AssetBundleManager.ResetAssetBundleManagerInfo();
			host.Dispose();
			Environment.SetEnvironmentVariable("GAME_SETTINGS", saved[0]);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saved[1]);
			com.pelsalio.starutil.StarUtil.Reload();
		}
	}

	// frames (with the clip events the start fires) until the condition holds, at most twenty seconds
	static void Frames(Func<bool> done)
	{
		// The limit is 20 s of wall-clock time. On timeout, the assertion message carries the
		// screen dump and the player's errors.
		DateTime end = DateTime.UtcNow.AddSeconds(20);
		while (!done())
		{
			Assert.True(DateTime.UtcNow < end, Player.Dump() + string.Join("\n", Player.Errors));
			// Each round steps one player frame and then the clips, so clip events fired by the
			// start get handled. The 1 ms sleep keeps the loop from spinning while the host
			// answers.
			Player.Frame();
			Clips.Step();
			System.Threading.Thread.Sleep(1);
		}
	}
}
