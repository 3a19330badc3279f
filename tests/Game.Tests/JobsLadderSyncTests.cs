using System;
using UnityEngine;
using Xunit;
using static MainCity;

[Collection("engine")]
public class JobsLadderSyncTests
{
	[Fact]
	public void LadderPowerSync_OpeningTheLadderSendsTheFrontLinesPower()
	{
		using (MainCity city = new MainCity("duelist"))
		{
			city.OpenUI("Ladder");
			city.Until(() => city.LastCommand("Fight.UpdateLadderFight") != null, "Fight.UpdateLadderFight");
			city.Frames(5);

			// the Knight and the Wolf stand at ladder places 1 and 2; the Owl is not in the ladder line
			int frontLine = DataPort.pet.GetUserPetPID(1001).FightPower + DataPort.pet.GetUserPetPID(9501).FightPower;
			Assert.Equal(frontLine.ToString(), city.LastCommand("Fight.UpdateLadderFight")["lf"].ToString());
			Assert.Equal("379", Text(Panel<LadderController>(), "myFightPower"));
		}
	}
}
