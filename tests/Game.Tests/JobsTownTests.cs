using System;
using DORVILIO.Walk;
using UnityEngine;
using Xunit;

/// <summary>
/// Town walking (jobs-1.md R) and missions (jobs-2.md M) from the main city: the role walks where the
/// player clicks (the start's click command: the mouse pressed where the town camera shows the object),
/// and the missions' screens send their commands to the game server.
/// </summary>
[Collection("engine")]
public class JobsTownTests : IDisposable
{
	readonly MainCity city = new MainCity();

	public void Dispose()
	{
		city.Dispose();
	}

	void Click(string path)
	{
		Commands.Run("click " + path, () => city.Frames(1));
	}

	[Fact]
	public void TownWalk_AClickOnTheNpcWalksTheRoleToItsTalk()
	{
		NavMove role = UnityEngine.Object.FindObjectOfType<NavMove>();
		Click("scene_1/npc_9201");
		city.Until(() => city.Screen().Contains("txt_Name \"Elder Mo\""), "the NPC's talk");
		Assert.Contains("txt_info \"Welcome to town, traveller. The square is safe by day.\"", city.Screen());
		Transform talkPoint = GameObject.Find("scene_1/npc_9201/talkTarget").transform;
		Assert.True(Vector3.Distance(role.transform.position, talkPoint.position) < 0.1f);
		Assert.NotNull(city.LastCommand("W.B"));
	}
}
