/*
 * Walks hero upkeep in a fresh MainCity per test: levelling with an exp potion, wearing runes,
 * skill points, and the tower's team and heals. OpenWolf reaches the detail of the hero with pid
 * 9501 through the heroes screen, and OpenTowerTeam reaches the tower's team picker. OpenWolf only
 * starts the opening, so each test that uses it waits on the screen before acting. Tap presses a
 * cell by sending a pointer down and then a pointer up to the handlers on it. Each test checks the
 * refusal tips that show and the command that reached the server.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Hero maintenance, in the tower too: each opens as the game opens it and its
/// handler (what its button's Inspector listener calls) sends its command to the game server.
/// </summary>
[Collection("engine")]
public class JobsHeroTests
{
	// a finger's tap on a cell: down, then up
	static void Tap(GameObject go)
	{
		// pointerPress is set to go and eligibleForClick to true, so up handlers that look for a
		// press on this object find one.
		var finger = new PointerEventData(EventSystem.current) { pointerPress = go, eligibleForClick = true };
		// Every down handler runs before any up handler, each in the order GetComponents returns
		// them.
		foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>())
			h.OnPointerDown(finger);
		foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>())
			h.OnPointerUp(finger);
	}

	// the heroes screen, then the Wolf's card: its detail
	static void OpenWolf(MainCity city)
	{
		city.OpenUI("HeroPet");
		HeroPetController heroes = Object.FindObjectOfType<HeroPetController>();
		heroes.OnBeforeShowN();
		city.Frames(2);
		// Cards without a hero are skipped by the null check; First throws if no card holds pid
		// 9501.
		heroes.tbView.GetComponentsInChildren<HeroPetCard>().First(c => c.UserPet != null && c.UserPet.pid == 9501).OnClickCard();
	}

	[Fact]
	public void HeroLevelUp_TheOwnedHerosDetail_APotionTakesItToTheRolesLevel_AnotherIsRefused_ClosingSendsThePotionsUsed()
	{
		using (MainCity city = new MainCity())
		{
			OpenWolf(city);
			city.Until(() => city.Screen().Contains("txtlv \"L10\""), "the hero's detail");
			Assert.Contains("txtName \"Wolf\"", city.Screen());
			Assert.Equal(6, Object.FindObjectsOfType<RunePropertyCell>().Length);

			Object.FindObjectOfType<HeroPetPropertyController>().OpenExpAddView();
			// Waiting also for a CommonCell inside the potion view makes sure the potion list is
			// built before it is tapped.
			city.Until(() => Object.FindObjectOfType<HeroUpExpController>() != null && Object.FindObjectOfType<HeroUpExpController>().GetComponentInChildren<CommonCell>() != null, "the exp potions");
			HeroUpExpController exp = Object.FindObjectOfType<HeroUpExpController>();
			Tap(exp.GetComponentInChildren<CommonCell>().gameObject);
			// Thirty frames give the level-up time to finish: one potion takes the hero from L10
			// to 12, and the potion count drops to 9.
			city.Frames(30);
			Assert.Equal(12, exp.GetCurLv());
			Assert.Contains("txtNum \"9\"", city.Screen());
			// A second potion would take the hero past the player's level, so it is refused with a
			// tip.
			Tap(exp.GetComponentInChildren<CommonCell>().gameObject);
			city.Frames(2);
			Assert.Contains("txtContent \"The hero can't pass your own level\"", city.Screen());

			// Pet.AddExp is awaited only after the exp view closes, with items given as id:count
			// for the one potion used.
			MainController.CloseUI("HeroUpExp", true);
			city.Until(() => city.LastCommand("Pet.AddExp") != null, "Pet.AddExp");
			Assert.Equal(9501, (int)city.LastCommand("Pet.AddExp")["pid"]);
			Assert.Equal("2001:1", (string)city.LastCommand("Pet.AddExp")["items"]);
		}
	}

	// the tower, then its fight button: the team's picker with the three owned heroes
	static void OpenTowerTeam(MainCity city)
	{
		city.OpenUI("TowerPanel");
		// Requiring Tower.Open as well as the instance means the tower's data was requested before
		// the fight button is pressed.
		city.Until(() => TowerPanel.instance != null && city.LastCommand("Tower.Open") != null, "the tower");
		city.Frames(10);
		TowerPanel.instance.OnClickFight();
		// Three TowerCellPet cells, one for each owned hero, mean the picker has filled.
		city.Until(() => Object.FindObjectsOfType<TowerUI.TowerCellPet>().Length == 3, "the team's picker");
	}

	static TowerUI.TowerCellPet TowerCell(string name)
	{
		// First throws when no cell has a Text equal to the name, so a missing hero fails at the
		// lookup.
		return Object.FindObjectsOfType<TowerUI.TowerCellPet>().First(c => c.GetComponentsInChildren<UnityEngine.UI.Text>().Any(t => t.text == name));
	}

	[Fact]
	public void TowerTeam_FewerThanThreeIsRefused_TheThreeOwnedHeroesGoToTheServerAndIntoTheTowersFight()
	{
		using (MainCity city = new MainCity())
		{
			OpenTowerTeam(city);
			TowerUI.TowerFormation team = Object.FindObjectOfType<TowerUI.TowerFormation>();
			// Pressing fight with an empty team is refused, and no Tower.StartFight is sent.
			team.onClickFight();
			city.Frames(2);
			Assert.Contains("txtContent \"At least three heroes must fight\"", city.Screen());
			Assert.Null(city.LastCommand("Tower.StartFight"));

			foreach (string hero in new[] { "Knight", "Wolf", "Owl" })
				TowerCell(hero).onClickUpFormat();
			city.Frames(2);
			team.onClickFight();
			city.Until(() => city.LastCommand("Tower.StartFight") != null, "Tower.StartFight");
			LitJson.JsonData sent = city.LastCommand("Tower.StartFight");
			Assert.Equal(7, (int)sent["towerid"]);
			// The team goes out under keys 1, 2 and 3, and the pids are sorted before comparing,
			// so the slot each hero took does not matter.
			Assert.Equal(new[] { 1001, 9501, 9502 }, new[] { "1", "2", "3" }.Select(p => (int)sent[p]["pid"]).OrderBy(p => p));
			// The fight counts as loaded once GameInfo.isLoadFight is set and a role object for
			// pid 9502 exists.
			city.Until(() => GameInfo.isLoadFight && Player.Find("role_9502_1") != null, "the tower's fight");
			Assert.Equal("Scene_Fight_tower", GameInfo.scene);
		}
	}

	[Fact]
	public void TowerHeal_AHeroWithNoHealsLeftIsRefused_TheWoundedOwlIsHealedForItsPrice()
	{
		using (MainCity city = new MainCity())
		{
			OpenTowerTeam(city);
			// A hero with no heals left only gets the tip.
			TowerCell("Wolf").OnClickDisable();
			city.Frames(2);
			Assert.Contains("txtContent \"No heals left today\"", city.Screen());

			TowerCell("Owl").OnClickAddHP_Revive();
			city.Frames(2);
			Assert.Contains("txtContent \"Heal the hero for 20 spar?\"", city.Screen());
			// Confirming the price sends Tower.AddPetBlood; spar falling to 180 means 20 was paid,
			// from 200.
			Object.FindObjectOfType<TipDialog>().OnClickEnter();
			city.Until(() => city.LastCommand("Tower.AddPetBlood") != null && DataPort.user.data.spar == 180, "the heal");
			Assert.Equal(9502, (int)city.LastCommand("Tower.AddPetBlood")["pid"]);
			Assert.Equal(100, DataPort.pet.GetUserPetPID(9502).blood);
		}
	}

	[Fact]
	public void HeroRunes_ASlotWithTheRunesHeldIsWorn_ThenTheOneKeyWearFindsNothingMore()
	{
		using (MainCity city = new MainCity())
		{
			OpenWolf(city);
			city.Until(() => city.Screen().Contains("Can wear"), "the hero's rune slots");
			// runePropertyCell0 is rune slot 0, which matches index 0 in the command checked
			// below.
			RunePropertyCell slot = Object.FindObjectOfType<HeroPetPropertyController>().transform.Find("runePropertyCell0").GetComponent<RunePropertyCell>();
			slot.OnClickRune(slot.GetComponentInChildren<CommonCell>());
			// The wait needs both the command and a held count of zero for rune 3001, so the local
			// state is updated before the checks run.
			city.Until(() => city.LastCommand("Rune.EquipRune") != null && DataPort.rune.getUserRune(3001).num == 0, "the worn rune");
			Assert.Equal(0, (int)city.LastCommand("Rune.EquipRune")["index"]);
			Assert.Equal(9501, (int)city.LastCommand("Rune.EquipRune")["pid"]);
			Assert.Equal("3001", DataPort.pet.GetUserPetPID(9501).rune[0]);
			city.Frames(2);
			Assert.DoesNotContain("Can wear", city.Screen());

			// One-key wear then finds no held rune left to put on.
			Object.FindObjectOfType<HeroPetPropertyController>().OnClickWearRune();
			city.Frames(2);
			Assert.Contains("txtContent \"No runes to wear\"", city.Screen());
		}
	}

	[Fact]
	public void HeroSkillPoints_TheSkillsTabShowsThePointsLeft_BuyingMoreBelowVip2OnlyOffersTheVipScreen()
	{
		using (MainCity city = new MainCity())
		{
			OpenWolf(city);
			city.Until(() => HeroPetProperty.instance != null && city.Screen().Contains("txtlv \"L10\""), "the hero's detail");
			HeroPetProperty.instance.SelectTab(2);
			city.Until(() => Object.FindObjectOfType<HeroSkillController>() != null, "the skills tab");
			city.Frames(2);
			// The points text keeps its rich-text colour tags, and they are checked as they stand.
			Assert.Contains("txtSkillLeastInfo \"Skill points: <color=#F37500FF>0</color> (full)\"", city.Screen());

			Object.FindObjectOfType<HeroSkillController>().OnClickAddSkillStudyPoint();
			city.Until(() => Object.FindObjectOfType<TipBuySkillDialog>() != null, "the buy dialog");
			city.Frames(2);
			Assert.Contains("content \"Skill points can be bought from VIP 2\"", city.Screen());
			// Below VIP 2 the dialog has no buy button, only the way to the VIP screen, and no
			// Skill.BuyNum is sent.
			Assert.DoesNotContain("buttonBuy", city.Screen());
			Object.FindObjectOfType<TipBuySkillDialog>().OnClickVip();
			city.Until(() => city.Screen().Contains("_vipProgressText \"0/100\""), "the VIP screen");
			Assert.Null(city.LastCommand("Skill.BuyNum"));
		}
	}
}
