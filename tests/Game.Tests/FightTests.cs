/*
 * Three tests drive the game through its own handlers and then check what reached the server and
 * the screen. The first plays stage 1011 on auto through the MainCity helpers. The second starts a
 * real Host as a new account with no saved login and plays the tutorial fight with typed commands.
 * The third checks a skill's cooldown against Player's clock. Type and Until serve the second
 * test: Type runs each command line with Frame as its tick, and Until ticks Frame until a
 * condition holds or 20 wall-clock seconds pass. That test resets static, player and asset-bundle
 * state before it runs and again in its finally block.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Tests in one xUnit collection run one after another and never in parallel, so these game-driving
/// tests share the engine's static state one at a time.
/// </summary>
[Collection("engine")]
public class FightTests
{
	[Fact]
	public void StageMap_Chapter1_Stage1011_GoFight_OnAutoTheHeroKillsBothWaves_AWinByDeaths_WCLThenCopyEndFight_ThenTheTown()
	{
		using (MainCity city = new MainCity())
		{
			// the main city's stage button, a finger on chapter 1 of the map, the stage list's cell of stage 1011
			city.OpenChapter1();
			// The stage cells appear some frames after the chapter opens, and a cell can exist
			// before its data is set, so the predicate checks baseCopyData for null before reading
			// the id.
			city.Until(() => UnityEngine.Object.FindObjectsOfType<Cell_CopyInfoItem>().Any(c => c.baseCopyData() != null && c.baseCopyData().id == 1011), "chapter 1's stage list");
			Assert.Contains("txt_CopyName \"Chapter 1\"", city.Screen());
			// The cell is looked up again because Until keeps no reference; Until has already
			// shown that it exists, so First finds it.
			UnityEngine.Object.FindObjectsOfType<Cell_CopyInfoItem>().First(c => c.baseCopyData() != null && c.baseCopyData().id == 1011).OnClickOpen();
			city.Until(() => Panel_ReadyFight.single != null, "the stage screen");
			city.Frames(10);
			Panel_ReadyFight.single.ClickGoFight();
			city.FightNow();
			city.Until(() => GameInfo.isStartFight, "the fight");
			// the fight's auto button
			Camera.main.GetComponent<FightEntrance>().OnClickAuto();
			Assert.True(GameInfo.isAuto);

			// The loop's budget is 200 s of game time (Time.time), not wall time, so it follows
			// the engine's clock.
			float start = Time.time;
			float end = start + 200;
			// The main role may not exist yet in the first frames of the fight, so the loop looks
			// for it each frame until it finds it.
			RoleBase hero = null;
			// A set counts each dead enemy once, although it stays dead and is seen again on every
			// later frame.
			var fallen = new System.Collections.Generic.HashSet<RoleBase>();
			while (city.LastCommand("Copy.endFight") == null && Time.time < end)
			{
				city.Frames(1);
				if (hero == null)
					hero = UnityEngine.Object.FindObjectsOfType<RoleBase>().FirstOrDefault(r => r.IsMainRole);
				// Roles with no Data are skipped, so an enemy is counted only once its Data is set
				// and its type reads "enemy".
				fallen.UnionWith(UnityEngine.Object.FindObjectsOfType<RoleBase>().Where(r => r.Data != null && r.Data.type == "enemy" && r.IsDie));
			}
			Assert.True(GameInfo.isFightEnd);
			Assert.NotNull(city.LastCommand("W.CL"));
			// both waves (two woodcutters, then a soldier) fell to the hero's hits before the 180 s clock ran out
			Assert.Equal(new[] { "enemy_3001", "enemy_3001", "enemy_3002" }, fallen.Select(r => r.name).OrderBy(n => n));
			// The loop may run up to 200 s, wider than this 180 s limit, so a slow win still ends
			// the loop and is caught here.
			Assert.True(Time.time - start < 180);
			Assert.False(hero.IsDie);
			JsonData payload = city.LastCommand("Copy.endFight");
			// The payload fields are compared through ToString, so they match whether the JSON
			// holds the value as a number or as a string.
			Assert.Equal("1011", payload["cid"].ToString());
			Assert.Equal("1", payload["win"].ToString());
			city.Frames(10);
			Assert.Contains("FRTipWin", city.Screen());

			// the result panel's "to town" button
			UnityEngine.Object.FindObjectOfType<FRBtnCommon>().OnClick(ResultBtnState.ToTown);
			// The main city counts as back only when MainController exists and the fight-loading
			// flag is cleared.
			city.Until(() => MainController.instance != null && !GameInfo.isLoadFight, "the main city");
			Assert.Contains("txt_name \"Player\"", city.Screen());
			// over the town the fight was entered from
			Assert.NotNull(GameObject.Find("scene_" + ControllerMap.curSence + "/LocalRoleCreater"));
		}
	}

	[Fact]
	public void NewAccount_TheRoleChosen_TheTutorialFightLocksAutoAndWaitsForEachMove_TapsWinIt_ThenItsResultAndTheTownsTutorial()
	{
		// The variable's value is kept so the finally block can put it back, or leave it unset if
		// it was unset.
		string saved = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
		// Earlier joins in this process leave static state behind, so it is cleared before this
		// run starts from nothing.
		Player.Reset();
		GameStatics.Restore();
		AssetBundles.AssetBundleManager.ResetAssetBundleManagerInfo();
		// a new user's machine: no saved login
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
		Host host = new Host();
		try
		{
			host.Start();
			com.pelsalio.starutil.StarUtil.Reload();
			Singleton.CreatBg();
			SceneManager.LoadScene(SceneTable.Register());
			Until(() => Player.Dump().Contains("Account.Init"), "the login screen");
			// README's new-account run
			Type("type UIViewManager/Account.Register/inputsRegister/0 newplayer",
				"type UIViewManager/Account.Register/inputsRegister/1 secret2",
				"type UIViewManager/Account.Register/inputsRegister/2 secret2",
				"type UIViewManager/Account.Register/inputsRegister/3 new@example.com",
				"call Cover Cover.OnClickAccountRegister UIViewManager/Account.Register/togIsAgree");
			Until(() => Player.Dump().Contains("Account.Start"), "the server list");
			Type("call Cover Cover.OnClickEnterCurrentZone");
			Until(() => UnityEngine.Object.FindObjectOfType<TipDialog>() != null, "the download prompt");
			Type("call CanvasFront/TipDialog(Clone) TipDialog.OnClickEnter");
			Until(() => Player.Dump().Contains("btnSkip"), "scene_open with its download done");
			Type("call SceneOpen SceneOpenController.OnClickSkip");
			Until(() => UnityEngine.Object.FindObjectOfType<ChooseRoleController>() != null, "Scene_Pick");
			Type("wait 3", "call ChooseRole ChooseRoleController.OnClickBtnChoose");
			Until(() => GameInfo.isStartFight, "the first fight");
			// Before any command, the new role's first fight must be stage 1011.
			Assert.Equal(1011, GameInfo.fightSType.fightStartCommon.id);

			// a new role starts at the tutorial: the first fight runs in teach mode, auto locked
			Assert.True(FightTeachManager.isTeach);
			Type("call \"Main Camera\" FightEntrance.OnClickAuto");
			// In teach mode the auto button's call leaves auto off.
			Assert.False(GameInfo.isAuto);
			Type("wait 2");
			// the player's moves the tutorial waits for: walk (a drag), attack (a tap), dash (a swipe), both skills, the special
			Type("touch FightUI/VirtualJoyStick/SkillLauncher 150 0 1", "wait 1",
				"touch FightUI/VirtualJoyStick/SkillLauncher 0 0 0", "wait 1",
				"touch FightUI/VirtualJoyStick/SkillLauncher 300 0 0.05", "wait 1",
				"call FightUI FightUI.OnClickSkill1", "wait 2",
				"call FightUI FightUI.OnClickSkill2", "wait 2",
				"call FightUI FightUI.OnClickAY", "wait 2");
			// After the six moves above, the tutorial's step counter must read 8.
			Assert.Equal(8, FightTeachManager.I.curStep);
			// then taps until both waves are down
			float end = Time.time + 200;
			// The loop taps the joystick every half second until the fight's end reaches the
			// server or 200 s of game time pass.
			while (host.game.Last("Copy.endFight") == null && Time.time < end)
				Type("touch FightUI/VirtualJoyStick/SkillLauncher 0 0 0", "wait 0.5");
			Assert.NotNull(host.game.Last("W.CL"));
			JsonData payload = host.game.Last("Copy.endFight");
			Assert.Equal("1011", payload["cid"].ToString());
			Assert.Equal("1", payload["win"].ToString());
			Type("wait 1");
			// Once the fight is won, teach mode is off again.
			Assert.False(FightTeachManager.isTeach);
			Assert.Contains("FRTipWin", Player.Dump());

			// the result panel's "to town" button, as its Inspector listener calls it
			Type("call FightUI/FightResult/FRBtnConnent(Clone) FRBtnCommon.OnClick FightUI/FightResult/FRBtnConnent(Clone)/btnR1");
			// The town counts as loaded only when its top bar and its tutorial both exist and the
			// fight has finished loading.
			Until(() => MainTop.instances != null && !GameInfo.isLoadFight && Teach.instances != null, "the main city and its tutorial");
			Assert.Contains("txt_lv \"L1\"", Player.Dump());
		}
		finally
		{
			// The cleanup repeats the setup resets so the next test starts clean. It then restores
			// the saved variable and reloads StarUtil last, so that StarUtil reads the restored
			// value.
			Player.Reset();
			GameStatics.Restore();
			AssetBundles.AssetBundleManager.ResetAssetBundleManagerInfo();
			host.Dispose();
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saved);
			com.pelsalio.starutil.StarUtil.Reload();
		}
	}

	/// <summary>
	/// One tick advances the player and then steps the clips, in that order.
	/// </summary>
	static void Frame()
	{
		Player.Frame();
		Clips.Step();
	}

	/// <summary>
	/// Each line runs in turn; Commands.Run receives Frame to use as its tick.
	/// </summary>
	static void Type(params string[] lines)
	{
		foreach (string line in lines)
			Commands.Run(line, Frame);
	}

	// replies come over HTTP and the socket in real time: at most twenty seconds
	static void Until(Func<bool> done, string what)
	{
		// The deadline uses wall-clock UTC, not game time, because replies over HTTP and the
		// socket arrive in real time.
		DateTime end = DateTime.UtcNow.AddSeconds(20);
		while (!done())
		{
			// On timeout the failure message carries the screen dump and the logged errors, to
			// show where the run stopped.
			Assert.True(DateTime.UtcNow < end, "never reached " + what + "\n" + Player.Dump() + string.Join("\n", Player.Errors));
			Frame();
			// The short sleep gives real-time replies a chance to arrive between frames.
			System.Threading.Thread.Sleep(1);
		}
	}

	[Fact]
	public void SkillCooldown_StartsFull_AddCdAddsAShareAndASpan_PauseFreezesIt_UseRestartsIt()
	{
		Player.Reset();
		DataPort.Reset();
		TestDb.Open();
		// skill 101: cd 5 s at level 1
		SkillData skill = new SkillData(new User_skill(1, 0, 101, 0), 1f);
		Assert.Equal(5f, skill.cdMax);
		// The cooldown starts full, equal to cdMax.
		Assert.Equal(5f, skill.cd, 0.05f);

		Player.Run(2);
		// The cooldown counts down: 5 s minus 2 s run leaves 3 s.
		Assert.Equal(3f, skill.cd, 0.05f);
		// The result traces as a share of cdMax plus a span: 0.2 × 5 = 1 s, plus 1 s, added to 3
		// s, gives 5 s.
		skill.AddCd(0.2f, 1f);
		Assert.Equal(5f, skill.cd, 0.05f);

		skill.Pause();
		Player.Run(1);
		// While paused, a second of running leaves the cooldown at 5 s.
		Assert.Equal(5f, skill.cd, 0.05f);
		skill.Resume();
		Player.Run(1);
		// Resumed, one more second brings it from 5 s to 4 s.
		Assert.Equal(4f, skill.cd, 0.05f);

		skill.UseSkill();
		// Using the skill restarts the cooldown at cdMax.
		Assert.Equal(5f, skill.cd, 0.05f);
	}
}
