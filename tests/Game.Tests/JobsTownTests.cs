/*
 * Runs town walking, other players, the treasure bay's chests and mission talks, each in a fresh
 * MainCity. Clicks go through the click command at scene paths, and the client's moves and mission
 * steps show up in LastCommand. For the other-player scenes, a second GameClient logs in as
 * "wanderer" and sends its own enter, move and leave commands. The test then checks the avatar the
 * city builds for it, and the pushes the wanderer receives about what the player does.
 */
using System;
using System.Linq;
using DORVILIO.Walk;
using DORVILIO.Walk.Net;
using LitJson;
using Servers;
using UnityEngine;
using Xunit;

/// <summary>
/// Town walking and missions from the main city: the role walks where the
/// player clicks (the start's click command: the mouse pressed where the town camera shows the object),
/// the missions' screens send their commands to the game server, and another player's client (the stored
/// account "wanderer") walks in the same town through the game server, and in the treasure bay among the chests lying there.
/// </summary>
[Collection("engine")]
public class JobsTownTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test and disposes it afterwards, so every test starts in
	/// its own MainCity.
	/// </summary>
	readonly MainCity city = new MainCity();

	public void Dispose()
	{
		city.Dispose();
	}

	void Click(string path)
	{
		// Runs the click command at the path, passing a callback that advances the city one frame.
		Commands.Run("click " + path, () => city.Frames(1));
	}

	[Fact]
	public void TownWalk_AClickWithTheHeroesOpenIsIgnored_AClickOnTheNpcWalksTheRoleToItsTalk()
	{
		NavMove role = UnityEngine.Object.FindObjectOfType<NavMove>();
		Vector3 start = role.transform.position;
		city.OpenUI("HeroPet");
		HeroPetController heroes = UnityEngine.Object.FindObjectOfType<HeroPetController>();
		// the view's show and hide events, which the prefab's Inspector wires to these
		heroes.OnBeforeShowN();
		Click("scene_1/npc_9201");
		city.Frames(30);
		// With the heroes panel showing, the click on the NPC leaves the role where it stood. This
		// holds after 30 frames.
		Assert.Equal(start, role.transform.position);
		heroes.BeforeHideEnter();
		// The panel's hide event is called first, and then the panel is closed. Only then is the
		// same click tried again.
		MainController.CloseUI("HeroPet", false);
		city.Frames(5);

		Click("scene_1/npc_9201");
		city.Until(() => city.Screen().Contains("txt_Name \"Elder Mo\""), "the NPC's talk");
		Assert.Contains("txt_info \"Welcome to town, traveller. The square is safe by day.\"", city.Screen());
		Transform talkPoint = GameObject.Find("scene_1/npc_9201/talkTarget").transform;
		// The role ends within 0.1 of the NPC's talk point, and its walk sent W.B.
		Assert.True(Vector3.Distance(role.transform.position, talkPoint.position) < 0.1f);
		Assert.NotNull(city.LastCommand("W.B"));
	}

	[Fact]
	public void OtherPlayers_AnotherPlayerEnteringTheTownStandsThere_ItsMoveWalksIt_ItsLeavingTakesItAway()
	{
		// the player walks (its move goes to the server)
		Click("scene_1/walk -200 -60");
		city.Until(() => city.LastCommand("W.B") != null, "the player's move");
		// The using block disposes the wanderer's client when the test ends, even when an assert
		// fails.
		using (GameClient wanderer = new GameClient("127.0.0.1", GameVO.Port, "wanderer"))
		{
			wanderer.Call("Main.test", null);
			// W.E puts the wanderer in town 1 at (-4, 0, 2). The city builds its avatar,
			// role_1001_1, at that spot under the remote role creator.
			wanderer.Call("W.E", JsonMapper.ToObject("{\"town\":1,\"tosig\":\"SE\",\"x\":-4.0,\"y\":0.0,\"z\":2.0,\"dir\":1,\"pet\":\"10011\",\"ride\":\"\",\"dress\":\"\"}"));
			city.Until(() => UnityEngine.Object.FindObjectOfType<RemoteRoleCtrl>() != null, "the other player's avatar");
			RemoteRoleCtrl other = UnityEngine.Object.FindObjectOfType<RemoteRoleCtrl>();
			Assert.Equal("role_1001_1", other.name);
			Assert.Same(RemoteRoleManager.remoteRoleCreater.transform, other.transform.parent);
			Assert.Equal(new Vector3(-4f, 0f, 2f), other.transform.position);
			// the newcomer was told who stands in the town: the player
			lock (wanderer.Pushes)
				Assert.Contains(wanderer.Pushes, p => p.Key == "SR" && p.Value["d"].ToString().StartsWith("B@") && p.Value["d"].ToString().Contains("\"uid\":10001"));

			// A move to (4, 0, 2) walks the avatar there rather than placing it. The wait sees it
			// start, with its dust showing, and then arrive at the exact spot.
			wanderer.Call("W.B", JsonMapper.ToObject("{\"x\":4.0,\"y\":0.0,\"z\":2.0,\"vx\":3.0,\"dir\":1}"));
			city.Until(() => other.transform.position.x > -4f, "the avatar walking");
			Assert.True(other.dust.gameObject.activeSelf);
			city.Until(() => other.transform.position == new Vector3(4f, 0f, 2f), "the avatar at the new spot");

			// W.L takes the wanderer out, and the city removes its avatar.
			wanderer.Call("W.L", null);
			city.Until(() => UnityEngine.Object.FindObjectOfType<RemoteRoleCtrl>() == null, "the avatar gone");
		}
	}

	/// <summary>The player walks into the treasure bay, where the chests of the event's current shower lie; wanderer comes in too.</summary>
	GameClient WandererInTheBay()
	{
		city.OpenUI("CopyActivPanel");
		UnityEngine.Object.FindObjectOfType<Cell_ActivGulf>().onClick();
		// The bay counts as ready only once both singletons exist and the 47 chests left today are
		// shown.
		city.Until(() => GulfTreasure.instance != null && GulfTreasureChestContorller.instance != null && city.Screen().Contains("Chests left today: 47"), "the treasure bay");
		Click("scene_gulftreasure/walk -100 -40");
		city.Frames(60);
		// The returned client is still connected. The caller owns it and disposes it, as both
		// chest tests do with using.
		GameClient wanderer = new GameClient("127.0.0.1", GameVO.Port, "wanderer");
		wanderer.Call("Main.test", null);
		wanderer.Call("W.E", JsonMapper.ToObject("{\"town\":1,\"tosig\":\"SE\",\"x\":-6.0,\"y\":0.0,\"z\":0.0,\"dir\":1,\"pet\":\"10011\",\"ride\":\"\",\"dress\":\"\"}"));
		return wanderer;
	}

	[Fact]
	public void GulfChest_TheShowersChestsLieInTheBay_ATapOnOneWalksThereHoldsItOpensIt_ItsAwardsShowAndItIsGone()
	{
		using (GameClient wanderer = WandererInTheBay())
		{
			city.Until(() => UnityEngine.Object.FindObjectsOfType<GulfTreasureChest>().Length == 4, "the shower's chests");
			// The chest with id 1 lies at (-4, 0, 4). Single fails if more than one chest has that
			// id.
			GulfTreasureChest first = UnityEngine.Object.FindObjectsOfType<GulfTreasureChest>().Single(c => c.UserChestCommon.id == 1);
			Assert.Equal(new Vector3(-4f, 0f, 4f), first.transform.position);
			// the bay counts down to the event's end; no one bought them
			city.Until(() => city.Screen().Contains("timeText \"<color=#fff7c4>Event ends in</color>"), "the event's countdown");
			Assert.Null(city.LastCommand("Chest.Rain"));

			Click("\"scene_gulftreasure/chests/gulfTreasureChest(Clone)[0]/chest\"");
			city.Until(() => city.Screen().Contains("txtName \"Gold x300\""), "the chest's awards");
			// A tap on a plain chest sends Chest.LockBox and then Chest.OpenBox for the same id.
			// The count drops from 47 to 46, and the chest is hidden.
			Assert.Equal(1, (int)city.LastCommand("Chest.LockBox")["id"]);
			Assert.Equal(1, (int)city.LastCommand("Chest.OpenBox")["id"]);
			Assert.Contains("Chests left today: 46", city.Screen());
			city.Until(() => !first.gameObject.activeSelf, "the opened chest gone");
			// the other player in the bay was told too
			lock (wanderer.Pushes)
				Assert.Contains(wanderer.Pushes, p => p.Key == "SR" && p.Value["d"].ToString() == "D@1|1|2|0|-4.0,0.0,4.0");
		}
	}

	[Fact]
	public void GulfChestFight_AChestHoldingAFightIsFoughtForInsteadOfOpened_TheWinOpensItItsAwardsShowAndTheBayPanelCountsIt()
	{
		using (GameClient wanderer = WandererInTheBay())
		{
			city.Until(() => UnityEngine.Object.FindObjectsOfType<GulfTreasureChest>().Any(c => c.UserChestCommon.fightid == 96500), "the guarded chest");

			Click("\"scene_gulftreasure/chests/gulfTreasureChest(Clone)[3]/chest\"");
			city.Until(() => GameInfo.isStartFight, "the chest's fight");
			Assert.Equal(4, (int)city.LastCommand("Chest.LockBox")["id"]);
			// A chest holding fight 96500 is locked but not opened. The fight starts instead,
			// marked as a bay fight.
			Assert.Null(city.LastCommand("Chest.OpenBox"));
			Assert.True(GameInfo.fightSType.isBay);
			Camera.main.GetComponent<FightEntrance>().OnClickAuto();

			// The loop polls one frame at a time until OpenBox is sent or 200 seconds of game time
			// pass. On a timeout, LastCommand gives null and the next line fails.
			float end = Time.time + 200;
			while (city.LastCommand("Chest.OpenBox") == null && Time.time < end)
				city.Frames(1);
			Assert.Equal(4, (int)city.LastCommand("Chest.OpenBox")["id"]);
			Assert.Equal(1, (int)city.LastCommand("Chest.OpenBox")["result"]);
			city.Until(() => city.Screen().Contains("FRTipWin") && city.Screen().Contains("txt \"海湾\""), "the result and its bay button");
			// the chest opened for the others in the bay too
			lock (wanderer.Pushes)
				Assert.Contains(wanderer.Pushes, p => p.Key == "SR" && p.Value["d"].ToString() == "D@4|3|2|96500|-4.0,0.0,8.0");

			// The result's bay button returns to the bay. The panel then counts 46 chests left and
			// shows gold of 5,300.
			UnityEngine.Object.FindObjectOfType<FRBtnCommon>().OnClick(ResultBtnState.Bay);
			city.Until(() => GulfTreasure.instance != null && !GameInfo.isLoadFight && city.Screen().Contains("Chests left today: 46"), "the bay's panel");
			Assert.Contains("txt_goldS \"5,300\"", city.Screen());
			Assert.NotNull(GameObject.Find("scene_gulftreasure/chests"));
		}
	}

	NpcTalkV2 TalkToTheEnd(string npcName)
	{
		city.Until(() => city.Screen().Contains("txtTalkName \"" + npcName + "\""), npcName + "'s talk");
		NpcTalkV2 talk = UnityEngine.Object.FindObjectOfType<NpcTalkV2>();
		// Two Next clicks take the talk to its end cell, whose button either claims or accepts the
		// mission.
		talk.OnClickNext();
		talk.OnClickNext();
		return talk;
	}

	[Fact]
	public void MissionClaim_TheMissionButtonWalksToTheEndNpc_TheClaimShowsTheRewardAndWalksOnToTheNextMission()
	{
		// The mission button walks the role to the end NPC, Smith Hu, whose talk opens with the
		// closing line.
		MainController.instance.OnClickMainMission(null);
		Assert.Contains("txtTalk \"So the western road is clear? Then this is yours, as promised.\"", WaitFor("txtTalkName \"Smith Hu\""));
		NpcTalkV2 talk = TalkToTheEnd("Smith Hu");
		Assert.Contains("txt_btnGo \"Claim\"", city.Screen());

		talk.GetComponentInChildren<NpcTalkEndCell>().onClickBtn();
		city.Until(() => city.Screen().Contains("txtName \"Gold x300\""), "the reward");
		Assert.Equal(9201, (int)city.LastCommand("Mission.GetMissionAward")["mid"]);
		// Once claimed, mission 9201 is gone from the player's missions, and the next mission's
		// talk follows.
		Assert.Null(DataPort.mission.GetUserMission(9201));
		WaitFor("txtTalk \"Well met, Player. The guard needs more hands on patrol.\"");
	}

	[Fact]
	public void MissionAccept_GoPressedTwiceAtOnceIsRefusedOnce_TheAcceptedMissionOpensTheCampaignMap()
	{
		Click("scene_1/npc_9202");
		NpcTalkEndCell end = TalkToTheEnd("Captain Lin").GetComponentInChildren<NpcTalkEndCell>();
		Assert.Contains("txt_btnGo \"Go\"", city.Screen());

		end.onClickBtn();
		// The second press comes right after the first and is refused with the too-fast tip. Only
		// the first press accepts mission 9202 and opens the campaign map.
		end.onClickBtn();
		Assert.Contains("txtContent \"Too fast, wait a moment\"", city.Screen());
		WaitFor("titles0 \"Chapter 1\"");
		Assert.Equal(9202, (int)city.LastCommand("Mission.ReceiveMission")["mid"]);
		Assert.True(DataPort.mission.GetUserMission(9202).isReceive);
	}

	string WaitFor(string text)
	{
		// Waits until the screen holds the text, then returns the screen as it stands, so a caller
		// can check more on it.
		city.Until(() => city.Screen().Contains(text), text);
		return city.Screen();
	}
}
