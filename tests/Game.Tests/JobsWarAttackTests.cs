/*
 * Plays one guild war attack end to end as warlord. First, the attack on a beaten enemy team must
 * be refused without any startFight being sent. Then an unbeaten team is fought on auto until
 * endFight goes out. EnemyRow finds rows on the red side by their shown name, and Panel<T> from
 * MainCity finds the attack window.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static MainCity;

/// <summary>
/// The guild war's fighting phase, as the account warlord, whose GuildFight.open, startFight and endFight
/// replies "Main.test.replies" keeps (the war in its fighting phase: the player's team, the enemy teams
/// Challenger and the beaten Brute).
/// </summary>
[Collection("engine")]
public class JobsWarAttackTests
{
	/// <summary>The enemy team's row on the war board's fighting panel.</summary>
	static GuildFightUI.GuildFightMenberCell EnemyRow(string name)
	{
		// First throws when no row under tabViewRed has the name, so the test fails at the lookup
		// rather than later.
		return Object.FindObjectsOfType<GuildFightUI.GuildFightMenberCell>()
			.First(r => r.transform.parent.name == "tabViewRed" && r.transform.Find("txtName").GetComponent<Text>().text == name);
	}

	[Fact]
	public void GuildWarAttack_TheEnemyTeamsRowLeadsToTheFightAndItsEnd_NotAgainstABeatenTeam()
	{
		using (MainCity city = new MainCity())
		{
			// openid has to be set before the board opens so the war's requests are made as
			// warlord.
			UserVO.openid = "warlord";
			JobsGuildMainTests.WarBoard(city);
			city.Until(() => city.Screen().Contains("txtName \"Brute\""), "the war's fighting phase");
			// statusType 2 is the fighting phase that the stored replies hold.
			Assert.Equal(2, DataPort.guildFight.statusType);

			EnemyRow("Brute").onClick();
			city.Until(() => Panel<GuildFightToFight>() != null && city.Screen().Contains("txtFight \"Power: 900\""), "the attack window");
			GuildFightUI.GuildFightToFightCell mine = Panel<GuildFightToFight>().transform.Find("cells0").GetComponent<GuildFightUI.GuildFightToFightCell>();
			mine.onClickFight();
			city.Frames(5);
			// The refusal happens in the client: no startFight was sent for Brute.
			Assert.Contains("txtContent \"That team is already beaten\"", city.Screen());
			Assert.Null(city.LastCommand("GuildFight.startFight"));
			// The window must be closed before the next row is clicked, or the wait below could
			// match the old window.
			Panel<GuildFightToFight>().OnClickClose();
			city.Until(() => Panel<GuildFightToFight>() == null, "the attack window closed");

			EnemyRow("Challenger").onClick();
			city.Until(() => Panel<GuildFightToFight>() != null && city.Screen().Contains("txtFight \"Power: 900\""), "the attack window");
			Panel<GuildFightToFight>().transform.Find("cells0").GetComponent<GuildFightUI.GuildFightToFightCell>().onClickFight();
			city.Until(() => GameInfo.isStartFight, "the guild fight");
			Assert.True(GameInfo.fightSType.isGuild);
			// The enemy id sent is Challenger's team.
			Assert.Equal(79502, (int)city.LastCommand("GuildFight.startFight")["enemyid"]);
			Camera.main.GetComponent<FightEntrance>().OnClickAuto();

			// Waits up to 150 seconds of game time for the auto fight to send endFight. The loop
			// steps one frame at a time so that Time.time advances.
			float end = Time.time + 150;
			while (city.LastCommand("GuildFight.endFight") == null && Time.time < end)
				city.Frames(1);
			JsonData payload = city.LastCommand("GuildFight.endFight");
			Assert.NotNull(payload);
			Assert.Equal(79501, (int)payload["id"]);
			// The end reports the same enemy as the start.
			Assert.Equal(79502, (int)payload["enemyid"]);
		}
	}
}
