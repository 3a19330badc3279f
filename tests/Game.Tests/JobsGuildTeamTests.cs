using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MainCity;

/// <summary>
/// The guild war's team: from the player's team slots the formation screen, saved as that team.
/// </summary>
[Collection("engine")]
public class JobsGuildTeamTests
{
	static void Place(MainCity city, string hero)
	{
		Object.FindObjectsOfType<FormationHeroPetCell>().First(c => c.GetComponentsInChildren<Text>().Any(t => t.text == hero)).OnClickFomation();
		city.Frames(5);
	}

	[Fact]
	public void GuildWarTeam_ThreeHeroesAreSavedAsTheTeam_TwoAreRefused()
	{
		using (MainCity city = new MainCity())
		{
			// in Dawn, whose war board loads the player's teams (none set yet)
			JobsGuildMainTests.WarBoard(city);
			city.Until(() => city.Screen().Contains("txtFightNum \"Season 2 battle 3\""), "the war board");
			Panel<GuildMain>().OnClickClose();
			city.Frames(10);

			city.OpenUI("GuildFightMyTeam");
			Assert.Equal("Unlocks at level 20", Text(Panel<GuildFightMyTeam>(), "cells1/txtLock"));
			Panel<GuildFightMyTeam>().transform.Find("cells0").GetComponent<GuildFightUI.GuildFightTeamCell>().onClickFormat();
			city.Until(() => Panel<Formation>() != null && Object.FindObjectsOfType<FormationHeroPetCell>().Length > 0, "the formation");

			Place(city, "Knight");
			Place(city, "Wolf");
			Panel<Formation>().OnClickSave();
			city.Until(() => city.Screen().Contains("txtContent \"The team is not full\""), "the refusal");
			Assert.Null(city.LastCommand("GuildFight.setFormation"));

			Place(city, "Owl");
			string power = Text(Panel<Formation>(), "txt_power").Replace(",", "");
			Panel<Formation>().OnClickSave();
			city.Until(() => Panel<Formation>() == null, "the formation closing");
			Assert.Equal(1, (int)city.LastCommand("GuildFight.setFormation")["id"]);
			Assert.Equal("1001,9501,9502", city.LastCommand("GuildFight.setFormation")["pid"].ToString());
			Assert.Equal(power, city.LastCommand("GuildFight.setFormation")["ft"].ToString());

			// the war board opened again has the team in the player's guild's column
			city.OpenUI("GuildMain");
			Panel<GuildMain>().OnClickFloorBtn("GuildPlay");
			city.Frames(10);
			System.Array.Find(Object.FindObjectsOfType<GuildPlay_Cell>(), c => c.name == "Objs3").onClick();
			city.Until(() => city.Screen().Contains("txtBlue \"1\""), "the team on the board");
		}
	}
}
