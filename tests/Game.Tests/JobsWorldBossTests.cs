/*
 * Shares one MainCity across the world boss, social and artifact tests through an xUnit class
 * fixture. Because of this, each test starts from whatever the previous one left, and the city is
 * disposed only after the class's last test. Tests therefore close what they open, and they call
 * NoTip before any step whose result is read from a tip. Text reads a named child's Text under a
 * panel, and it accepts slash paths for nested children.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs in one main city: each panel opens through MainController.OpenUI with the
/// parts its prefab holds (the start's scene table), and its handler (what its button's Inspector
/// listener calls) sends its command to the game server and shows the result.
/// </summary>
[Collection("engine")]
public class JobsWorldBossTests : IClassFixture<JobsWorldBossTests.City>
{
	/// <summary>
	/// xUnit builds this once for the class and runs its Dispose after all of the class's tests.
	/// </summary>
	public sealed class City : IDisposable
	{
		public readonly MainCity city = new MainCity();

		public void Dispose()
		{
			city.Dispose();
		}
	}

	readonly MainCity city;

	/// <summary>
	/// xUnit passes the same City to every test instance, so every test drives one city.
	/// </summary>
	public JobsWorldBossTests(City shared)
	{
		city = shared.city;
	}

	[Fact]
	public void WorldBoss_ShowsTodaysBossAndRanking_TheFightIsRefusedWithTheDaysFightsUsed()
	{
		city.OpenUI("WorldBoss");
		WorldBossController panel = UnityEngine.Object.FindObjectOfType<WorldBossController>();
		// The name is empty until the init reply is applied, so this waits on the reply and not
		// only on the panel opening.
		city.Until(() => Text(panel, "txtBossName") != "", "today's boss");
		Assert.NotNull(city.LastCommand("WorldBoss.init"));
		Assert.Equal("Stone giant", Text(panel, "txtBossName"));
		// 0 of 3 is the day's fight count, which is why the fight below is refused.
		Assert.EndsWith("0/3", Text(panel, "txtFight"));
		Assert.Equal("8,000", Text(panel, "worldBossCell/txtHurtAll"));
		Assert.Contains("txtName0 \"Rival\"", city.Screen());

		NoTip();
		panel.OnClickFight();
		city.Until(() => city.Screen().Contains("txtContent \"No fights left today\""), "the no-fights-left tip");
		// The refusal opens no ready-fight panel.
		Assert.Null(UIViewManager.FindPanel("WorldBossReadyFight"));
	}

	[Fact]
	public void Social_AFriendGetsTheFreeRose_TheLilyDearerThanTheSparIsRefused()
	{
		city.OpenUI("Social");
		// The name check makes the wait end only once the friends reply has filled the row.
		city.Until(() => UnityEngine.Object.FindObjectOfType<Social_MyFriends_Item>() != null && Text(UnityEngine.Object.FindObjectOfType<Social_MyFriends_Item>(), "txt_name") == "Rival", "the friends list");
		Assert.NotNull(city.LastCommand("Social.getFriends"));

		UnityEngine.Object.FindObjectOfType<Social_MyFriends_Item>().OnClickSendFlower();
		city.Until(() => UnityEngine.Object.FindObjectOfType<SocialSendFlowerCell>() != null, "the flowers");
		SocialSendFlowerController flowers = UnityEngine.Object.FindObjectOfType<SocialSendFlowerController>();
		SocialSendFlowerCell[] cells = flowers.transform.Find("socialGiveFlowerMiddle/tbView").GetComponentsInChildren<SocialSendFlowerCell>();
		// The shown count goes from 12 to 13 once the rose is sent.
		Assert.Equal("12", Text(flowers, "txtFlower"));

		NoTip();
		// cells[0] is the free rose, flower id 1.
		cells[0].OnClickSend();
		city.Until(() => Text(flowers, "txtFlower") == "13", "the rose sent");
		Assert.Equal(10002, (int)city.LastCommand("Social.giveFlower")["fid"]);
		Assert.Equal(1, (int)city.LastCommand("Social.giveFlower")["id"]);
		Assert.Contains("txtContent \"Sent\"", city.Screen());

		cells[1].OnClickSend();
		city.Until(() => city.Screen().Contains("txtContent \"Not enough diamonds\""), "the recharge prompt");
		// The last giveFlower still carries id 1, so no request went out for the dearer flower.
		Assert.Equal(1, (int)city.LastCommand("Social.giveFlower")["id"]);
	}

	[Fact]
	public void Artifact_TheTurntableShowsEachArtifactsAwakening_OnThePropertyTabWhileNotOwned()
	{
		city.OpenUI("SuperEquip");
		SuperEquipController screen = UnityEngine.Object.FindObjectOfType<SuperEquipController>();
		// Opening the panel sends Artifact.init.
		Assert.NotNull(city.LastCommand("Artifact.init"));

		// the first place holds the owned Sun disk; the next is the Moon blade, not owned
		screen.OnClickBtnRight();
		// The two frames let the turntable move before its texts are read.
		city.Frames(2);
		Assert.Equal("Reach level 40 to awaken", Text(screen, "superEquipPropertyInfo/txtInfoY"));
		// The first property reads 0 for the artifact that is not owned.
		Assert.Equal("0", Text(screen, "superEquipPropertyInfo/heroPropertyInfoController/languageLabel0"));
		// The first tab can't be used for an artifact that is not owned.
		Assert.False(screen.transform.Find("tabController/btnTabs0").GetComponent<Button>().interactable);
		// Closed so that the shared city is back on the main screen for the next test.
		screen.OnClickCloseUI();
		city.Frames(5);
	}

	[Fact]
	public void WorldBossHelp_AFriendIsInvited_TheGuildInviteIsRefusedWithoutAGuild()
	{
		city.OpenUI("WorldBoss");
		WorldBossController boss = UnityEngine.Object.FindObjectOfType<WorldBossController>();
		// Waits on the stored boss data, not the screen, before asking for help.
		city.Until(() => DataPort.worldBoss.baseWorldbossToday != null, "today's boss");
		boss.OnClickHelp();
		city.Until(() => UnityEngine.Object.FindObjectOfType<WorldBossMyFriendsCell>() != null, "the friends to invite");
		WorldBossMyFriendsCell friend = UnityEngine.Object.FindObjectOfType<WorldBossMyFriendsCell>();
		Assert.Equal("Rival", Text(friend, "txt_name"));

		NoTip();
		friend.OnClickInvite();
		city.Until(() => city.LastCommand("WorldBoss.invite") != null && city.Screen().Contains("txtContent \"Invite sent\""), "the invite");
		// JsonData's ToString gives the same text whether fid was sent as a string or a number.
		Assert.Equal("10002", city.LastCommand("WorldBoss.invite")["fid"].ToString());

		NoTip();
		UnityEngine.Object.FindObjectOfType<WorldBossMyFriends>().OnClickGuildInvite();
		city.Until(() => city.Screen().Contains("txtContent \"You are not in a guild\""), "the no-guild tip");
		// The no-guild refusal comes before any invite_once request goes out.
		Assert.Null(city.LastCommand("WorldBoss.invite_once"));
		// Both panels are closed so that the next test in the shared city starts from the main
		// screen.
		MainController.CloseUI("WorldBossHelp");
		MainController.CloseUI("WorldBoss");
		city.Frames(5);
	}

	/// <summary>
	/// Until the last tip (TipSys) has gone: a tip asked for in the frame the last one removes itself
	/// would be shown on the object that is going.
	/// </summary>
	void NoTip()
	{
		city.Until(() => UnityEngine.Object.FindObjectOfType<TipSys>() == null, "the last tip to go");
	}

	static string Text(Component panel, string child)
	{
		// A missing child makes Find return null and GetComponent then throw, which fails the test
		// at that lookup.
		return panel.transform.Find(child).GetComponent<Text>().text;
	}
}
