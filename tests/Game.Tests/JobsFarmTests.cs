/*
 * Plays the farm through its menus and through the farm camera. Every test starts in the farm
 * scene, and most open the seed view before planting, harvesting, unlocking, visiting, watering,
 * wishing or buying seeds. xUnit builds a new instance for each test, so the constructor enters
 * the farm every time and Dispose closes that MainCity afterwards. Settle is the shared sync
 * point: after each action it waits until OldAPI.MainDispatcher holds no callbacks, so the replies
 * have been applied before anything is read. Scene plot land_N is the server's farm N+1, so plot 1
 * plants on farmid 2 and plot 0 harvests farmid 1.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// The farm, from the main city: the farm scene as MainController.enterFarm loads it,
/// its views as the farm menu's buttons open them, and their handlers (what their buttons' Inspector
/// listeners call, a finger on a plot or a seed) sending their commands to the game server.
/// </summary>
[Collection("engine")]
public class JobsFarmTests : IDisposable
{
	/// <summary>
	/// Inside this class the constant hides the Farm type, which is why the type is written
	/// global::Farm below.
	/// </summary>
	const string Farm = "MainController/m_ContainerFarm/Farm";

	/// <summary>
	/// Each test instance gets its own city, and Dispose disposes it.
	/// </summary>
	readonly MainCity city = new MainCity();

	public JobsFarmTests()
	{
		MainController.enterFarm();
		// The farm counts as ready once the scene, the main controller and the Farm.Menu panel all
		// exist.
		city.Until(() => FarmScene.instance != null && MainController.instance != null && UIViewManager.FindPanel("Farm.Menu") != null, "the farm");
		city.Frames(10);
	}

	public void Dispose()
	{
		city.Dispose();
	}

	/// <summary>The seed view, as the farm menu's seed button opens it, once the server has answered what it asked.</summary>
	void OpenSeeds()
	{
		MainController.instance.OnClickGotoFarmSeeds();
		Settle();
		// The seed view is ready when its instance exists and Farm.GetAllVisitInfo has been sent.
		// Settling both before and after lets that reply land.
		city.Until(() => global::Farm.instance != null && city.LastCommand("Farm.GetAllVisitInfo") != null, "the seed view");
		Settle();
	}

	/// <summary>Frames until the replies to what was sent have come back.</summary>
	void Settle()
	{
		city.Frames(5);
		// The five frames on either side give queued requests time to go out and the replies'
		// effects time to show.
		city.Until(() => OldAPI.MainDispatcher.callbacks.Count() == 0, "the server's replies");
		city.Frames(5);
	}

	/// <summary>A finger down on the plot where the farm's camera shows it, held a frame, lifted.</summary>
	void Tap(int plot)
	{
		Player.Mouse(PlotOnScreen(plot), true);
		city.Frames(1);
		// The press and the release are one frame apart on the same screen point of the plot.
		Player.Mouse(PlotOnScreen(plot), false);
		Settle();
	}

	/// <summary>The text on screen once the tip or the reward list that shows it has come up.</summary>
	void Shows(string text)
	{
		city.Until(() => city.Screen().Contains(text), text);
	}

	static Vector2 PlotOnScreen(int plot)
	{
		// The plot's world position is projected through the farm camera to get the screen point
		// for the mouse. The land_ numbers start at 0.
		return FarmScene.instance.cameraFarm.WorldToScreenPoint(GameObject.Find("scene_farm").transform.Find("land_" + plot).position);
	}

	static GameObject Part(string path)
	{
		return Player.Find(Farm + "/" + path);
	}

	[Fact]
	public void Farm_TheSeedViewShowsThePlayersFarmItsVisitorsAndTheSeedsInStore()
	{
		Assert.Contains("BtnSeed [Button]", city.Screen());
		OpenSeeds();
		string screen = city.Screen();
		Assert.Contains("farmName \"我的庄园\"", screen);
		Assert.Contains("infoText \"Friend帮你庄园浇水了（1小时)\"", screen);
		// Three seeds are in store at the start; planting one leaves 2.
		Assert.Contains("txtNum \"3\"", screen);
		Assert.True(Part("farmPlant/btnAllGather").activeInHierarchy);
		// The third tip cell asks 1000 gold to open its plot.
		Assert.Equal("1000", Part("farmLandTipCells2/needGold").GetComponent<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void Plant_TheSeedDraggedOntoTheEmptyPlotIsPlantedThere()
	{
		OpenSeeds();
		FarmFollowObjDrag seed = Part("farmPlant/warehouseAndSeeds/tbView/prefabCell(Clone)/farmFollowObjDrag").GetComponent<FarmFollowObjDrag>();
		var finger = new PointerEventData(EventSystem.current);
		// The mouse is pressed at the screen centre before the drag begins, and moved onto plot 1
		// before OnDrag. It is released there after OnEndDrag, so the drop lands on that plot.
		Player.Mouse(new Vector2(Screen.width / 2f, Screen.height / 2f), true);
		city.Frames(1);
		seed.OnBeginDrag(finger);
		Player.Mouse(PlotOnScreen(1), true);
		city.Frames(1);
		seed.OnDrag(finger);
		seed.OnEndDrag(finger);
		Player.Mouse(PlotOnScreen(1), false);
		Settle();

		// land_1 is farm 2: seed 9101 is stored on it, and the plot shows its plant.
		Assert.Equal(2, (int)city.LastCommand("Farm.Crop")["farmid"]);
		Assert.Equal(9101, (int)city.LastCommand("Farm.Crop")["seedid"]);
		Assert.Equal(9101, DataPort.farm.GetUserFarmLandId(2).seedid);
		Assert.True(GameObject.Find("scene_farm").transform.Find("land_1/plant").gameObject.activeSelf);
		Assert.Contains("txtNum \"2\"", city.Screen());
	}

	[Fact]
	public void Harvest_TheRipePlotTappedDropsItsCarrots()
	{
		OpenSeeds();
		Tap(0);
		Assert.Equal(1, (int)city.LastCommand("Farm.Gather")["farmid"]);
		Shows("txtName \"Carrot x5\"");
		// Plot 0, which is farm 1, was ripe. After the gather it holds no seed and the gather-all
		// button hides.
		Assert.Equal(0, DataPort.farm.GetUserFarmLandId(1).seedid);
		Assert.False(Part("farmPlant/btnAllGather").activeInHierarchy);
	}

	[Fact]
	public void Unlock_TheNextPlotForItsGold_ThenThePlotAfterNeedsAHigherLevel()
	{
		OpenSeeds();
		// farmLandTipCells2 opens the third plot: farm 3 is sent, the owned count becomes 3, and
		// land_2's board hides.
		Part("farmLandTipCells2").GetComponent<FarmLandTipCell>().clickOpenLand();
		city.Frames(2);
		Assert.Contains("txtContent \"扩展荒地需要Lv.10且需要金币x1000,是否确认开启？\"", city.Screen());
		UnityEngine.Object.FindObjectOfType<TipDialog>().OnClickEnter();
		Settle();
		Assert.Equal(3, (int)city.LastCommand("Farm.UnlockField")["farmid"]);
		Assert.Equal(3, DataPort.farm.GetUserFarmNum());
		Assert.False(GameObject.Find("scene_farm").transform.Find("land_2/board").gameObject.activeSelf);

		// The next cell only raises the level tip.
		Part("farmLandTipCells3").GetComponent<FarmLandTipCell>().clickOpenLand();
		city.Frames(2);
		Shows("等级不足");
	}

	[Fact]
	public void Visit_AFriendsFarmFromTheFriendsTab_WithTheFirstVisitReward()
	{
		OpenSeeds();
		// Tab 2 is the friends list.
		global::Farm.instance.farmPlant.selectTab(2);
		Settle();
		Assert.Contains("userLv \"等级 10\"", city.Screen());
		Part("farmPlant/gotoFrends/tbView/prefabCell(Clone)").GetComponent<FarmFriendCell>().gotoFriends();
		Settle();

		// Visiting sends friend 10002. Its plots then belong to uid 10002, and the first-visit
		// reward of 50 gold shows.
		Assert.Equal(10002, (int)city.LastCommand("Farm.VisitOneFriend")["fid"]);
		string screen = city.Screen();
		Assert.Contains("farmName \"Friend的庄园\"", screen);
		Shows("进来噜");
		Shows("txtName \"Gold x50\"");
		Assert.Contains("firstNum \"4\"", screen);
		Assert.Equal(10002, FarmScene.instance.GetComponentsInChildren<FarmLand>()[0].UserFarm.uid);
	}

	[Fact]
	public void Water_AFriendsGrowingCropOnce()
	{
		OpenSeeds();
		global::Farm.instance.farmPlant.selectTab(2);
		Settle();
		Part("farmPlant/gotoFrends/tbView/prefabCell(Clone)").GetComponent<FarmFriendCell>().gotoFriends();
		Settle();
		// A tap on plot 0 in the friend's farm waters it. It sends farm 1 of friend 10002, pays 20
		// gold, leaves 9 waters, and records the player's id 10001 in that farm's waterids.
		Tap(0);

		Assert.Equal(1, (int)city.LastCommand("Farm.Watering")["farmid"]);
		Assert.Equal(10002, (int)city.LastCommand("Farm.Watering")["fid"]);
		Shows("txtName \"Gold x20\"");
		Assert.Contains("waterNum \"9\"", city.Screen());
		Assert.Contains("10001", DataPort.farm.GetFriendFarm(9111).waterids);
	}

	[Fact]
	public void Home_BackFromAFriendsFarmToThePlayersOwn()
	{
		OpenSeeds();
		global::Farm.instance.farmPlant.selectTab(2);
		Settle();
		Part("farmPlant/gotoFrends/tbView/prefabCell(Clone)").GetComponent<FarmFriendCell>().gotoFriends();
		Settle();
		// closeF on a friend's farm sends Farm.BackHome. The friend id is cleared, and the plots
		// belong to the player's 10001 again.
		global::Farm.instance.closeF();
		Settle();

		Assert.NotNull(city.LastCommand("Farm.BackHome"));
		Shows("回来噜");
		Assert.Contains("farmName \"我的庄园\"", city.Screen());
		Assert.Null(global::Farm.instance.farmPlant.curGotoFriendId);
		Assert.Equal(10001, FarmScene.instance.GetComponentsInChildren<FarmLand>()[0].UserFarm.uid);
	}

	[Fact]
	public void Wish_MadeFinishedForSparAndItsPrizesCollected()
	{
		// The wish view opens straight from the menu, without going through the seed view.
		MainController.instance.OnClickGotoFarmWish();
		city.Until(() => global::Farm.instance != null, "the wish view");
		Settle();
		FarmWish wish = Part("farmWish").GetComponent<FarmWish>();
		Assert.Contains("needGoldTxt \"1000\"", city.Screen());

		// Starting the wish sends wishType 1 and costs the 1000 gold shown.
		wish.StartWish();
		Settle();
		Assert.Equal(1, (int)city.LastCommand("Farm.Wish")["wishType"]);
		Shows("许愿成功");
		// the finish price, a second later: an hour to go at 2 spar a minute
		city.Until(() => city.Screen().Contains("wishFinishTxt \"120\""), "the finish price");

		// Finishing early sends Farm.WishFinish, after which the progress text changes to the
		// collect state.
		wish.WishFinish();
		Settle();
		Assert.NotNull(city.LastCommand("Farm.WishFinish"));
		Assert.Contains("progressTimeTxt \"可领取\"", city.Screen());

		wish.GetPrizes();
		Settle();
		Assert.NotNull(city.LastCommand("Farm.GetWishAward"));
		Shows("txtName \"Carrot x3\"");
		// Collecting the prizes clears the wish, leaving wid at 0.
		Assert.Equal(0, DataPort.farm.wishData.wid);
	}

	[Fact]
	public void Seeds_BoughtInTheSeedShop_TheGoldenWheatTooDear()
	{
		OpenSeeds();
		// Tab 3 is the seed shop.
		global::Farm.instance.farmPlant.selectTab(3);
		Settle();
		FarmSeedsShopCell[] cells = Part("farmPlant/farmSeedsShop").GetComponentsInChildren<FarmSeedsShopCell>();

		// The first seed, 9101, is bought through TipBuy. The second costs more gold than the
		// player holds, so confirming it only raises the tip.
		cells[0].clickBuyBtn();
		city.Frames(5);
		UnityEngine.Object.FindObjectOfType<TipBuy>().OnEnter();
		Settle();
		Assert.Equal(9101, (int)city.LastCommand("Item.BuyItem")["iid"]);
		Shows("购买成功");

		cells[1].clickBuyBtn();
		city.Frames(5);
		UnityEngine.Object.FindObjectOfType<TipBuy>().OnEnter();
		city.Frames(2);
		Shows("txtContent \"Not enough gold\"");
	}
}
