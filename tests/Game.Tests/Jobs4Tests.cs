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
}
