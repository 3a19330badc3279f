/*
 * Maid jobs run from the maid's page in a fresh MainCity per test: unlocking, revenge from the
 * raid log, the defence line-up and the talent, bonus and list views. Each test opens MaidLive2D
 * and waits for both PanelMaid.instance and its currVo before acting. Three tests use the keeper
 * account, and the revenge test also gives it VIP 4 through the Pay callback passed to MainCity.
 * Counts such as headoffNum are set on DataPort directly to reach a case without another server
 * reply.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The maid's unlock, revenge, defence formation and views; each from the main city as its button opens it.
/// </summary>
[Collection("engine")]
public class JobsMaidViewsTests
{
	[Fact]
	public void MaidUnlock_GiftsShortRefused_SparUnlockOpensTheMaid()
	{
		// keeper's one maid, Bella, is still locked (level 0)
		using (MainCity city = new MainCity("keeper"))
		{
			city.OpenUI("MaidLive2D");
			city.Until(() => PanelMaid.instance != null && PanelMaid.instance.currVo != null, "the maid's page");
			Assert.Contains("txt_name \"Bella\"", city.Screen());
			Maid.MaidUnLockBtns unlock = PanelMaid.instance.GetComponentInChildren<Maid.MaidUnLockBtns>();
			Assert.True(unlock.gameObject.activeInHierarchy);

			// With false the unlock is by gifts; the account is short of them, so it is refused
			// and no Maid.AddGoodWill goes out.
			unlock.onClickUnLock(false);
			city.Frames(2);
			Assert.Contains("txtContent \"Not enough gifts\"", city.Screen());
			Assert.Null(city.LastCommand("Maid.AddGoodWill"));

			// With true it is the spar unlock: AddGoodWill goes out with type 1 and the maid's
			// mid, and her level becomes 1 of 10.
			unlock.onClickUnLock(true);
			city.Until(() => city.Screen().Contains("txtContent \"Maid unlocked\""), "the unlock");
			Assert.Equal(88001, (int)city.LastCommand("Maid.AddGoodWill")["mid"]);
			Assert.Equal(1, (int)city.LastCommand("Maid.AddGoodWill")["type"]);
			Assert.Contains("txt_lv \"L1/10\"", city.Screen());
			Assert.Equal(1, PanelMaid.instance.currVo.lv);
		}
	}

	[Fact]
	public void MaidRevenge_NoRaidsLeftRefused_TheLogsRaiderIsPreviewed()
	{
		// keeper was raided by Challenger; at VIP 4 (3 raids a day), this test's own, as no stored account has a VIP level
		using (MainCity city = new MainCity("keeper", game => game.Pay("keeper", "{\"user\": {\"vip\": 4}}")))
		{
			city.OpenUI("MaidLive2D");
			city.Until(() => PanelMaid.instance != null && PanelMaid.instance.currVo != null, "the maid's page");
			// The outing panel opens from MaidMain, and its log lists the raids on this account.
			MaidMain.instance.OnClickMaidOut();
			city.Frames(2);
			Object.FindObjectOfType<PanelMaidOut>().onClickLog();
			city.Until(() => Object.FindObjectOfType<Maid.CellMaidLogRes>() != null, "the raid log");
			Maid.CellMaidLogRes cell = Object.FindObjectOfType<Maid.CellMaidLogRes>();
			Assert.Contains("txt_name \"Challenger raided your maid(", city.Screen());

			// the day's raids used up, as a "user" reply would tell
			DataPort.user.data.headoffNum = 3;
			// With headoffNum at 3, the three raids a day of VIP 4 are used up, so the kill is
			// refused and no Maid.SnatchMaid is sent.
			cell.OnClickKill();
			city.Frames(2);
			Assert.Contains("txtContent \"No raids left\"", city.Screen());
			Assert.Null(city.LastCommand("Maid.SnatchMaid"));

			// Back at 0 raids used, the same cell sends SnatchMaid with the raider's ouid and
			// shows the preview.
			DataPort.user.data.headoffNum = 0;
			cell.OnClickKill();
			// The colon in the expected name is the full-width one the label uses.
			city.Until(() => city.Screen().Contains("txt_name \"Player：Challenger\""), "the raid's preview");
			Assert.Equal(20002, (int)city.LastCommand("Maid.SnatchMaid")["ouid"]);
		}
	}

	[Fact]
	public void MaidDefence_WolfIsPutIntoTheMaidsLineAndSaved()
	{
		using (MainCity city = new MainCity("keeper"))
		{
			city.OpenUI("MaidLive2D");
			city.Until(() => PanelMaid.instance != null && PanelMaid.instance.currVo != null, "the maid's page");
			MaidMain.instance.OnClickMaidOut();
			city.Frames(2);
			PanelMaidOut outing = Object.FindObjectOfType<PanelMaidOut>();
			outing.onClickFormat();
			city.Until(() => city.Screen().Contains("txt_name \"Wolf\""), "the formation's hero list");
			Assert.Contains("titleName \"Maid defence line-up\"", city.Screen());

			// The Wolf's cell is the one with a Text equal to Wolf; First throws if there is none.
			FormationHeroPetCell wolf = Object.FindObjectsOfType<FormationHeroPetCell>().First(c => c.GetComponentsInChildren<Text>().Any(t => t.text == "Wolf"));
			wolf.OnClickFomation();
			Object.FindObjectOfType<Formation>().OnClickSave();
			city.Until(() => city.LastCommand("Formation.SetFormation") != null, "Formation.SetFormation");
			// keystr positionMaid picks the maid's line among the formations, and slot 1 holds pid
			// 9501.
			Assert.Equal("positionMaid", (string)city.LastCommand("Formation.SetFormation")["keystr"]);
			Assert.Equal(9501, (int)city.LastCommand("Formation.SetFormation")["1"]["pid"]);
			// The formation closes after saving, and then the Wolf's positionMaid reads 1, the
			// slot it was given.
			city.Until(() => Object.FindObjectOfType<Formation>() == null, "the formation's close");
			Assert.Equal(1, DataPort.pet.GetUserPetPID(9501).positionMaid);
		}
	}

	[Fact]
	public void MaidViews_TalentTipBonusesAndHeadList()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("MaidLive2D");
			city.Until(() => PanelMaid.instance != null && PanelMaid.instance.currVo != null, "the maid's page");
			Maid.CellMaidProperty property = PanelMaid.instance.GetComponentInChildren<Maid.CellMaidProperty>();

			// The gold button opens the talent tip, which names the maid level at which the talent
			// is reached.
			property.onClickGold();
			city.Frames(2);
			Assert.Contains("title \"Talent\"", city.Screen());
			Assert.Contains("（Reached with Alice Lv.2）", city.Screen());

			property.onClickProperty();
			city.Until(() => Object.FindObjectOfType<Maid.MaidTipProperty>() != null, "the bonuses");
			city.Frames(2);
			Assert.Contains("languageLabel1 \"10\"", city.Screen());
			Assert.Contains("Hero attack +20", city.Screen());

			PanelMaid.instance.onClickListBtn();
			city.Frames(2);
			// Assert.Single wants exactly one active head cell besides the one named cellParent.
			Assert.Single(Object.FindObjectsOfType<Maid.CellHeadRes>(), c => c.gameObject.activeInHierarchy && c.name != "cellParent");
			Assert.Contains("txt_lv \"L1\"", city.Screen());
		}
	}
}
