/*
 * Checks OpenFunc's unlock rules against the rows that TestDb opens, with the user set by parsing
 * JSON into DataPort.user. IsOpen compares the user's level, VIP and mid with the row for the
 * type, and reports that row's level and VIP needs through its out values. The component keeps its
 * button hidden until the type opens, then disables itself.
 */
using LitJson;
using UnityEngine;
using Xunit;

// Singleton, its database and DataPort.user are shared engine state.
[Collection("engine")]
public class OpenFuncTests
{
	static void SetUser(string json)
	{
		DataPort.user.data = new User(JsonMapper.ToObject(json));
	}

	[Fact]
	public void IsOpen_LevelLocks_VipBypassesOnlyWhereSet_MissionTypesAskTheMissions_UnknownTypeOpen_NoUserClosed()
	{
		Player.Reset();
		TestDb.Open();
		int lv, vip;

		DataPort.user.data = null;
		// With no user data, the type is closed.
		Assert.False(OpenFunc.IsOpen(BtnFuncCellType.s商店));

		SetUser("{\"lv\":10,\"vip\":5,\"mid\":\"1|40\"}");
		Assert.True(OpenFunc.IsOpen(BtnFuncCellType.s商店, out lv, out vip));
		// The row asks for level 20 or VIP 5, so VIP 5 opens it at level 10.
		Assert.Equal(new[] { 20, 5 }, new[] { lv, vip });
		// The lowest-id row of a type decides: lv 20 without a VIP bypass.
		Assert.False(OpenFunc.IsOpen(BtnFuncCellType.z坐骑));
		Assert.False(OpenFunc.IsOpen(BtnFuncCellType.m魔法森林));
		// Needs of 0 and 0 leave l聊天 open.
		Assert.True(OpenFunc.IsOpen(BtnFuncCellType.l聊天, out lv, out vip));
		Assert.Equal(new[] { 0, 0 }, new[] { lv, vip });

		SetUser("{\"lv\":10,\"vip\":4,\"mid\":\"1|60\"}");
		// VIP 4 is below the 5 needed and level 10 is below 20.
		Assert.False(OpenFunc.IsOpen(BtnFuncCellType.s商店));
		// m魔法森林 opens with mid "1|60" but not with "1|40".
		Assert.True(OpenFunc.IsOpen(BtnFuncCellType.m魔法森林));

		SetUser("{\"lv\":20,\"vip\":0,\"mid\":\"1|60\"}");
		Assert.True(OpenFunc.IsOpen(BtnFuncCellType.s商店));
		Assert.True(OpenFunc.IsOpen(BtnFuncCellType.z坐骑));
	}

	[Fact]
	public void Button_HiddenWhileLocked_ShownOnceTheLevelIsReached_NeverLockedAgain()
	{
		Player.Reset();
		TestDb.Open();
		// Level 10 is below the arena's need, so the first frame hides the button.
		SetUser("{\"lv\":10,\"vip\":0,\"mid\":\"1|0\"}");
		var go = new GameObject("btnArena");
		var func = go.AddComponent<OpenFunc>();
		func.setBtnType(BtnFuncCellType.j竞技场, BtnFuncIcoType.None);

		Player.Frame();
		Assert.False(go.activeSelf);

		// Loading a higher level shows the button at once, without waiting for a frame.
		DataPort.user.Load(JsonMapper.ToObject("{\"lv\":20}"));
		Assert.True(go.activeSelf);
		Assert.False(func.enabled);

		// Once the component is disabled, a lower level no longer hides the button.
		DataPort.user.Load(JsonMapper.ToObject("{\"lv\":5}"));
		Assert.True(go.activeSelf);
	}
}
