using Xunit;
using static MainCity;

/// <summary>
/// The purchase checks on the unpaid stored player: a card bought on the recharge screen is refused by the game
/// server (the billing SDK answers unpaid), and the first top-up gift asks for a top-up instead of its claim.
/// </summary>
[Collection("engine")]
public class JobsPaidTests
{
	[Fact]
	public void RechargeCards_UnpaidTheServerRefusesBoth_NoCardIsBought()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Charge");
			Charge charge = Panel<Charge>();
			charge.RechargeMonthCard();
			city.Until(() => city.LastCommand("Recharge.RechargeMonthCard") != null && city.Screen().Contains("txtContent \"No payment came through: the card is not bought\""), "the month card's refusal");
			Assert.Equal(3, (int)city.LastCommand("Recharge.RechargeMonthCard")["id"]);

			city.Frames(200);
			charge.RechargeExtremeCard();
			city.Until(() => city.LastCommand("Recharge.RechargeExtremeCard") != null && city.Screen().Contains("txtContent \"No payment came through: the card is not bought\""), "the lifetime card's refusal");
			Assert.Equal(4, (int)city.LastCommand("Recharge.RechargeExtremeCard")["id"]);
			city.Frames(10);
			// no "card bought" answer leading to the daily missions
			Assert.Null(Panel<TipDialog>());
			Assert.Null(Panel<MissionController>());
			Assert.Equal(0, DataPort.chargeCard.userChargeCard.daysNum);
			Assert.False(DataPort.chargeCard.userChargeCard.isBuyExtreme);
		}
	}

	[Fact]
	public void FirstRecharge_UnpaidTheGiftAsksForATopUp_ItsButtonOpensTheRechargeScreen()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("FirstRecharge");
			city.Until(() => city.Screen().Contains("txt_btnName \"Top up first\""), "the first-recharge panel");

			Panel<FirstRecharge>().OnClickRecharge();
			city.Until(() => Panel<Charge>() != null, "the recharge screen");
			city.Frames(10);
			Assert.Null(city.LastCommand("Recharge.GetFirstChargeAwards"));
			Assert.False(DataPort.user.data.getFirst);
		}
	}
}
