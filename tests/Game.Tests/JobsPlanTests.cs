/*
 * Drives each plan kind that the operations panel opens: shop, treasure bowl, egg game, turntable,
 * lucky wheel, and snatch with its point shop. Each test presses the player's own buttons, then
 * checks the screen dump and the last recorded game-server command of each name. OpenPlan is the
 * shared entry: it opens the plan list, finds the plan's cell and taps it. Each test then waits
 * for that plan's first text and checks its init command. A refusal is shown in one of two ways: a
 * command is still absent, or LastCommand returns the very object captured earlier, so nothing new
 * was sent.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// In the engine collection, so xUnit never runs these tests at the same time as the others in it.
/// </summary>
[Collection("engine")]
public class JobsPlanTests
{
	// the operations panel's plan of that id, opened as its cell's tap opens it
	static void OpenPlan(MainCity city, int pid)
	{
		city.OpenUI("ActivityYY");
		// Waiting on the panel's own title keeps the cell search below from running before the
		// list is built.
		city.Until(() => city.Screen().Contains("txtTitle \"Top-up rewards\""), "the plan list");
		// Only instantiated cells carry the (Clone) suffix, which leaves out the list's template.
		// The wanted cell is the one whose title equals the name listed under that id in
		// DataPort.activity.listPlan. First throws if either the id or a matching cell is missing,
		// which fails the test at once.
		ActivityYYCell cell = UnityEngine.Object.FindObjectsOfType<ActivityYYCell>().First(c => c.name.EndsWith("(Clone)") && c.transform.Find("txtTitle").GetComponent<UnityEngine.UI.Text>().text == DataPort.activity.listPlan.First(p => p.id == pid).name);
		cell.OnClickPanel();
	}

	/// <summary>
	/// Returns the first live T whose txt_title child shows the given title. A T without that child
	/// makes the lookup throw instead of skipping it, and no match makes First throw.
	/// </summary>
	static T Row<T>(string title) where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().First(c => c.transform.Find("txt_title").GetComponent<UnityEngine.UI.Text>().text == title);
	}

	[Fact]
	public void PlanShop_APackAboveThePlayersVipIsRefused_TheGoldPackIsBoughtOfTheServer()
	{
		using (MainCity city = new MainCity())
		{
			OpenPlan(city, 72001);
			city.Until(() => city.Screen().Contains("txt_title \"Gold pack\""), "the shop's goods");
			// Opening the shop asks the server for its goods under the plan id.
			Assert.Equal(72001, (int)city.LastCommand("Plan.getShopData")["pid"]);

			// The VIP3 pack is refused on the client: the tip shows and no Plan.buyShop is
			// recorded.
			Row<PlanCellShop>("Noble pack(VIP3)").OnClickBuy();
			city.Frames(2);
			Assert.Contains("txtContent \"Your VIP level is too low\"", city.Screen());
			Assert.Null(city.LastCommand("Plan.buyShop"));

			// The gold pack's purchase is sent with the plan id as aid. After the reply, the row's
			// remaining count drops to 2 of 3.
			Row<PlanCellShop>("Gold pack").OnClickBuy();
			city.Until(() => city.Screen().Contains("txtName \"Gold x5000\""), "the reward tip");
			Assert.Equal(72001, (int)city.LastCommand("Plan.buyShop")["aid"]);
			Assert.Equal("Left: 2/3", Row<PlanCellShop>("Gold pack").transform.Find("txt_slide").GetComponent<UnityEngine.UI.Text>().text);
		}
	}
	[Fact]
	public void PlanTreasure_ATierIsThrownInOfTheServer_TheNextTierIsBeyondTheSparLeftAndNothingIsSent()
	{
		using (MainCity city = new MainCity())
		{
			OpenPlan(city, 72002);
			city.Until(() => city.Screen().Contains("txt_in \"Throw in 100 spar\""), "the bowl's next tier");
			Assert.Equal(72002, (int)city.LastCommand("Plan.init")["pid"]);
			ActivityPlanPanelTreasure bowl = UnityEngine.Object.FindObjectOfType<ActivityPlanPanelTreasure>();

			// A throw sends Plan.Add under the plan id. The reward tip and the bowl's move from
			// the 100-spar tier to the 300-spar tier both follow the server's answer.
			bowl.onClickThrow();
			city.Until(() => city.Screen().Contains("txtName \"Spar x150\""), "the reward tip");
			// Kept for a reference check: if LastCommand later returns this same object, no second
			// Plan.Add was recorded.
			LitJson.JsonData thrown = city.LastCommand("Plan.Add");
			Assert.Equal(72002, (int)thrown["pid"]);
			city.Until(() => city.Screen().Contains("txt_in \"Throw in 300 spar\""), "the next tier");

			// The 300-spar tier is refused with a tip after two frames, and nothing is sent.
			bowl.onClickThrow();
			city.Frames(2);
			Assert.Contains("txtContent \"Not enough diamonds\"", city.Screen());
			Assert.Same(thrown, city.LastCommand("Plan.Add"));
		}
	}
	[Fact]
	public void PlanEggs_TheFreeEggIsSmashedOfTheServer_ItsFeathersLetTheExchangeThroughWhichBeforeWasRefused()
	{
		using (MainCity city = new MainCity())
		{
			OpenPlan(city, 72003);
			// The foot counter starts at 2 of 3 feathers, one short of what the exchange needs.
			city.Until(() => city.Screen().Contains("txt_foot1 \"2/3\""), "the egg game's feathers");
			Assert.Equal(72003, (int)city.LastCommand("Plan.eggInit")["pid"]);
			EggGameController game = UnityEngine.Object.FindObjectOfType<EggGameController>();

			// The exchange is refused on the client: no Plan.breakEgg exists yet.
			game.OnClickExChange();
			city.Until(() => city.Screen().Contains("txtContent \"Not enough feathers to exchange\""), "the exchange's refusal");
			Assert.Null(city.LastCommand("Plan.breakEgg"));

			// Smashing the free egg on the first egg cell sends Plan.breakEgg and raises the count
			// to 3/3. Its awards tip is placed under canvasFront.
			game.transform.Find("eggs0").GetComponent<EggGameCell>().OnClickFreeBtnFunc();
			city.Until(() => city.Screen().Contains("txt_foot1 \"3/3\""), "the feathers the egg gave");
			Assert.Equal(72001, (int)city.LastCommand("Plan.breakEgg")["id"]);
			Assert.NotNull(Player.Find("UIController/canvasFront/TipEggAwards"));

			// With three feathers the exchange goes through. It shows as a newer Plan.breakEgg
			// whose id differs from the egg's, still under the plan id.
			game.OnClickExChange();
			city.Until(() => (int)city.LastCommand("Plan.breakEgg")["id"] == 72004, "the exchange");
			Assert.Equal(72003, (int)city.LastCommand("Plan.breakEgg")["pid"]);
		}
	}
	[Fact]
	public void PlanTurntable_ARefreshRerollsThePrizes_APickedSectionIsSpunOfTheServerAndThePointerStopsWhereItSays()
	{
		using (MainCity city = new MainCity())
		{
			OpenPlan(city, 72004);
			// The refresh price reads 20 before any refresh.
			city.Until(() => city.Screen().Contains("txtRefresh \"20\""), "the wheel");
			Assert.Equal(72004, (int)city.LastCommand("Plan.initBetting")["id"]);
			ActivTurnDisc wheel = UnityEngine.Object.FindObjectOfType<ActivTurnDisc>();

			// A refresh is sent with the plan id as id and brings new prizes. The next refresh's
			// price rises from 20 to 50.
			wheel.onClickRefResh();
			city.Until(() => city.Screen().Contains("txtNum \"6,000\""), "the new prizes");
			Assert.Equal(72004, (int)city.LastCommand("Plan.refreshBetting")["id"]);
			Assert.Contains("txtRefresh \"50\"", city.Screen());

			// Picking listDiscCell2 before spinning makes Plan.lottery carry index 2, the number
			// in that cell's name.
			wheel.transform.Find("listDiscCell2").GetComponent<ActivCellTurnDisc>().onClick();
			wheel.onClickAction();
			city.Until(() => city.LastCommand("Plan.lottery") != null, "Plan.lottery");
			Assert.Equal(2, (int)city.LastCommand("Plan.lottery")["index"]);
			city.Until(() => city.Screen().Contains("txtTipSeverInfo \"The pointer stopped on your section: Exp bottle x2\""), "the spin's end");
			// The pointer's final z angle is compared with 90 to one decimal place, after the
			// end-of-spin tip confirms the spin finished.
			Assert.Equal(90f, wheel.transform.Find("point").localEulerAngles.z, 1);
		}
	}
	[Fact]
	public void PlanWheel_TheFreeSpinIsAskedOfTheServer_ThePaidButtonFollowsAndLeavingTellsTheServer()
	{
		using (MainCity city = new MainCity())
		{
			OpenPlan(city, 72005);
			// One free spin shows before the spin.
			city.Until(() => city.Screen().Contains("txt_free \"Free spins: 1\""), "the wheel");
			Assert.Equal(72005, (int)city.LastCommand("Plan.get")["pid"]);
			LuckyGameController wheel = UnityEngine.Object.FindObjectOfType<LuckyGameController>();

			// The free spin is sent as type 0 under the plan id. Afterwards the paid play button
			// appears, and Plan.quitWheel has still not been sent.
			wheel.OnClickBtnOneTime();
			city.Until(() => city.Screen().Contains("txt_awards \"20\""), "the spin's end");
			Assert.Equal(0, (int)city.LastCommand("Plan.getWheelPrize")["type"]);
			Assert.Equal(72005, (int)city.LastCommand("Plan.getWheelPrize")["pid"]);
			Assert.Contains("button_play [Button]", city.Screen());
			Assert.Null(city.LastCommand("Plan.quitWheel"));

			// Only closing the special panel sends Plan.quitWheel.
			ActivityYYSpecialPanelController.Instance.OnClickCloseUI();
			city.Until(() => city.LastCommand("Plan.quitWheel") != null, "Plan.quitWheel");
		}
	}
	[Fact]
	public void PlanSnatch_TheRoundsDrawsAndPointTiersShow_ThePointShopButtonOpensTheShopsOnThePointShop()
	{
		using (MainCity city = new MainCity())
		{
			OpenPlan(city, 72006);
			// The snatch panel shows the rounds, a past round's draw and today's point tier, all
			// from its Plan.Init reply.
			city.Until(() => city.Screen().Contains("txt_info \"Round 3: 75% filled\""), "the snatch rounds");
			Assert.Equal(72006, (int)city.LastCommand("Plan.Init")["pid"]);
			Assert.Contains("txt_info \"Wanderer won Gold x50000 in round 2\"", city.Screen());
			Assert.Contains("txt_today_point \"Today 0 of 1 snatches: +100 points\"", city.Screen());
			ActivityPlanPanelSnatch snatch = UnityEngine.Object.FindObjectOfType<ActivityPlanPanelSnatch>();

			// OnClickMy switches the listing to the player's own snatches within two frames.
			snatch.OnClickMy();
			city.Frames(2);
			Assert.Contains("txt_title \"My snatches\"", city.Screen());

			// The point shop replaces the operations panel: its cost appears while the panel's
			// title disappears.
			snatch.OnClickGoToPointShop();
			city.Until(() => PointShopController.Instance != null && city.Screen().Contains("txt_cost \"80\""), "the point shop");
			Assert.DoesNotContain("txtTitle \"Top-up rewards\"", city.Screen());
			Assert.Contains("txt_name \"Exp bottle\"", city.Screen());
		}
	}
	[Fact]
	public void PointShop_ASnatchTicketsPointsBuyTheExpBottlesOfTheServer_TheGoldBeyondThemIsRefused()
	{
		using (MainCity city = new MainCity())
		{
			OpenPlan(city, 72006);
			city.Until(() => city.Screen().Contains("txt_info \"Round 3: 75% filled\""), "the snatch rounds");
			// Buying the first instantiated snatch ticket sends Plan.Buy with snid 1, and the
			// reply brings the player's points to 100.
			UnityEngine.Object.FindObjectsOfType<PlanCellSnatch>().First(c => c.name.EndsWith("(Clone)")).OnClickBuy();
			city.Until(() => city.Screen().Contains("txt_myPoint \"100\""), "the ticket's points");
			Assert.Equal(1, (int)city.LastCommand("Plan.Buy")["snid"]);
			UnityEngine.Object.FindObjectOfType<ActivityPlanPanelSnatch>().OnClickGoToPointShop();
			// Both the 100 points and the 80 cost must show before any good is clicked.
			city.Until(() => city.Screen().Contains("txt_point \"100\"") && city.Screen().Contains("txt_cost \"80\""), "the point shop");
			// Finds a point-shop good by its shown name; First throws if no cell shows it.
			System.Func<string, PointShopItemCell> good = name => UnityEngine.Object.FindObjectsOfType<PointShopItemCell>().First(c => c.transform.Find("txt_name").GetComponent<UnityEngine.UI.Text>().text == name);

			// Gold costs more than the 100 points, so confirming its buy dialog shows the refusal
			// and sends no Point.BuyGoods.
			good("Gold").OnBtnClickCell();
			city.Until(() => UnityEngine.Object.FindObjectOfType<TipBuy>() != null, "the buy dialog");
			UnityEngine.Object.FindObjectOfType<TipBuy>().OnEnter();
			city.Until(() => city.Screen().Contains("txtContent \"Not enough points\""), "the points refusal");
			Assert.Null(city.LastCommand("Point.BuyGoods"));
			UnityEngine.Object.FindObjectOfType<TipBuy>().OnCancel();
			// Thirty frames let the cancelled dialog close. The next wait only checks that some
			// TipBuy exists, so it would pass on the old dialog.
			city.Frames(30);

			// The exp bottle is bought as one unit of gid 72001. The points fall from 100 to 20,
			// which is 100 less the 80 cost waited on above.
			good("Exp bottle").OnBtnClickCell();
			city.Until(() => UnityEngine.Object.FindObjectOfType<TipBuy>() != null, "the buy dialog");
			UnityEngine.Object.FindObjectOfType<TipBuy>().OnEnter();
			city.Until(() => city.Screen().Contains("txtName \"Exp bottle x5\""), "the reward tip");
			Assert.Equal(72001, (int)city.LastCommand("Point.BuyGoods")["gid"]);
			Assert.Equal(1, (int)city.LastCommand("Point.BuyGoods")["num"]);
			Assert.Equal(20, DataPort.user.data.point);
		}
	}
	[Fact]
	public void PointShopToSnatch_TheSnatchButtonAsksThePlansOfTheServer_TheStartedSnatchOpensOnItsPanel()
	{
		using (MainCity city = new MainCity())
		{
			OpenPlan(city, 72006);
			city.Until(() => city.Screen().Contains("txt_info \"Round 3: 75% filled\""), "the snatch rounds");
			UnityEngine.Object.FindObjectOfType<ActivityPlanPanelSnatch>().OnClickGoToPointShop();
			city.Until(() => PointShopController.Instance != null && city.Screen().Contains("txt_cost \"80\""), "the point shop");
			// Holds the Plan.getData recorded so far, so the wait below can tell when a different
			// one has been recorded.
			LitJson.JsonData listed = city.LastCommand("Plan.getData");

			// The point shop's snatch button asks the server for the plan list again and lands
			// back on the snatch panel. The point shop's cost is then gone from the screen.
			PointShopController.Instance.OnClickGoToSnatch();
			city.Until(() => city.LastCommand("Plan.getData") != listed, "Plan.getData");
			city.Until(() => city.Screen().Contains("txt_info \"Round 3: 75% filled\""), "the snatch panel");
			Assert.DoesNotContain("txt_cost \"80\"", city.Screen());
		}
	}
}
