using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[Collection("engine")]
public class Jobs4Tests
{
	static T Panel<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	[Fact]
	public void LadderRecords_TheRecordsButtonListsThePastLadderFights()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Ladder");
			Panel<LadderController>().OnClickBtnBattleRecord();
			city.Until(() => city.LastCommand("Ladder.getRecord") != null, "Ladder.getRecord");
			city.Until(() => city.Screen().Contains("playerName \"Slayer\""), "the records");

			Assert.Equal(2, Object.FindObjectsOfType<LadderFightRecord>().Count(r => r.vo != null));
			Assert.Contains("playerName \"Rival\"\n          lvText \"Lv.11\"\n          fight \"900\"", city.Screen());
		}
	}

	[Fact]
	public void LadderPlayerCard_TappingAnOpponentShowsThatPlayersCard()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Ladder");
			LadderPlayerChallenge rival = Object.FindObjectsOfType<LadderPlayerChallenge>().First(c => c.Vo != null);
			CommonCell portrait = rival.GetComponentInChildren<CommonCell>();
			portrait.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			city.Until(() => Panel<TipUserInfo>() != null, "the player's card");
			city.Frames(5);

			Assert.Equal("20001", city.LastCommand("Chat.GetChatPlayerData")["ouid"].ToString());
			Assert.Contains("TipUserInfo\n    pets0", city.Screen());
			Assert.Contains("txtLv \"L10\"", city.Screen());
			Assert.Contains("txtName \"Rival\"\n    txtFight \"900\"", city.Screen());
		}
	}

	[Fact]
	public void LadderChallenge_ChallengingAnOpponentGoesIntoTheLadderFight()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Ladder");
			Object.FindObjectsOfType<LadderPlayerChallenge>().First(c => c.Vo != null).challenge();
			city.Until(() => Player.Find("FightUI") != null, "the fight scene");
			city.Frames(5);

			Assert.Equal("20001", city.LastCommand("Ladder.ReadyFight")["puid"].ToString());
			Assert.Contains("topLadder", city.Screen());
		}
	}
}
