using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// A hard stage's friend assist (the stored player), and the world boss's own fight, as the account hunter: the stored player with one of today's three fights
/// used ("Main.test.replies" keeps its WorldBoss.init), its server clock at 3:58, two minutes before the
/// world boss's 4:00 refresh window (base_balance WorldBoss "4.0,30").
/// </summary>
[Collection("engine")]
public class JobsBossTests
{
	[Fact]
	public void WorldBossFight_OwnFight_AcceptsSelf_TheDamageReachesTheServer_TheResultShowsTheRank()
	{
		using (MainCity city = new MainCity("hunter"))
		{
			city.OpenUI("WorldBoss");
			city.Until(() => city.Screen().Contains("txtFight \"Left today: 2/3\""), "two fights left");
			Object.FindObjectOfType<WorldBossController>().OnClickFight();
			city.Until(() => Object.FindObjectOfType<WorldBossReadyFight>() != null && city.Screen().Contains("cellParent(Clone)"), "the ready screen");
			city.Frames(10);
			Object.FindObjectOfType<WorldBossReadyFight>().OnClickFight();
			city.Until(() => GameInfo.isStartFight, "the boss fight");
			Assert.NotNull(city.LastCommand("WorldBoss.accept_self"));
			Assert.True(GameInfo.fightSType.isBossWorld);
			Camera.main.GetComponent<FightEntrance>().OnClickAuto();

			float end = Time.time + 120;
			float hurt = 0;
			while (city.LastCommand("WorldBoss.endfight") == null && Time.time < end)
			{
				city.Frames(1);
				if (FightTypeBoss.isValid)
					hurt = FightTypeBoss.I.point;
			}
			JsonData payload = city.LastCommand("WorldBoss.endfight");
			Assert.True(hurt > 0);
			Assert.Equal(hurt, float.Parse(payload["hurt"].ToString()));
			Assert.Equal(DataPort.user.data.uid, (int)payload["fid"]);
			// the result panel, filled from the reply: the player's rank and total damage as the server keeps them
			city.Until(() => city.Screen().Contains("txtRank \"Rank: 2\""), "the result panel");
			Assert.Contains("FRContentBossGuild(Clone)", city.Screen());
		}
	}

	[Fact]
	public void WorldBossRefreshWindow_PastFourOClock_TheOwnFightIsRefused()
	{
		using (MainCity city = new MainCity("hunter"))
		{
			city.OpenUI("WorldBoss");
			city.Until(() => city.Screen().Contains("txtFight \"Left today: 2/3\""), "two fights left");
			Object.FindObjectOfType<WorldBossController>().OnClickFight();
			city.Until(() => Object.FindObjectOfType<WorldBossReadyFight>() != null && city.Screen().Contains("cellParent(Clone)"), "the ready screen");
			city.Frames(10);
			Assert.True(Singleton.Instance.curServerTime < FourOClock);

			// the player waits on the ready screen until the server clock passes 4:00
			float end = Time.time + 180;
			while (Singleton.Instance.curServerTime < FourOClock + 5 && Time.time < end)
				city.Frames(1);
			Object.FindObjectOfType<WorldBossReadyFight>().OnClickFight();
			city.Frames(5);
			Assert.Contains("txtContent \"Refreshing now; come back after the refresh\"", city.Screen());
			Assert.Null(city.LastCommand("WorldBoss.accept_self"));
		}
	}

	/// <summary>4:00 on hunter's day (its dayZero 1700006400 and 4 hours).</summary>
	const int FourOClock = 1700006400 + 4 * 3600;

	[Fact]
	public void StageAssist_AHardStagesFightButton_AsksForAssistants_TheListShowsThemAndOneIsChosen()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenChapter1();
			city.Until(() => Object.FindObjectsOfType<Cell_CopyInfoItem>().Any(c => c.baseCopyData() != null && c.baseCopyData().id == 1011), "chapter 1's stages");
			Player.Find("UIViewManager/Panel_CopyList").GetComponent<Panel_CopyList>().OnClickHard();
			city.Until(() => Object.FindObjectsOfType<Cell_CopyInfoItem>().Any(c => c.baseCopyData() != null && c.baseCopyData().id == 81001), "the hard stage");
			Object.FindObjectsOfType<Cell_CopyInfoItem>().First(c => c.baseCopyData() != null && c.baseCopyData().id == 81001).OnClickOpen();
			city.Until(() => Object.FindObjectOfType<Panel_ReadyFight>() != null, "the stage screen");
			city.Frames(5);
			Object.FindObjectOfType<Panel_ReadyFight>().ClickGoFight();
			city.FightNow();
			city.Until(() => Object.FindObjectsOfType<Cell_CopyFriend>().Length == 2, "the assist list");
			Assert.NotNull(city.LastCommand("Social.assistInfo"));
			Assert.Null(city.LastCommand("Copy.goFight"));
			Assert.Contains("txt_friend \"Friendship: 12\"", city.Screen());

			Cell_CopyFriend[] cells = Object.FindObjectsOfType<Cell_CopyFriend>();
			Cell_CopyFriend rival = cells.First(c => c.Vo.name == "Rival"), wanderer = cells.First(c => c.Vo.name == "Wanderer");
			Assert.True(rival.Vo.isSelect && rival.Vo.isFriend);
			wanderer.onClickSelect();
			city.Frames(2);
			Assert.True(wanderer.Vo.isSelect);
			Assert.False(rival.Vo.isSelect);
		}
	}
}
