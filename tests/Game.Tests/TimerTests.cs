/*
 * Tests check that server time keeps counting local time after each sync, that a reply's
 * serverTime sets the shared timestamps, and that coin-leave time is kept per user id.
 */
using System.Threading;
using LitJson;
using Server.Tools;
using UnityEngine;
using Xunit;

// Engine time, PlayerPrefs and DataPort.user are shared static state.
[Collection("engine")]
public class TimerTests
{
	[Fact]
	public void ServerTime_KeepsCountingLocalTimeFromTheLastSync()
	{
		TimerUtil.serverTime = 1000000;
		Thread.Sleep(50);
		// After a 50 ms sleep at least 40 must be added, so the clock counts milliseconds, with
		// slack for coarse sleeps.
		Assert.InRange(TimerUtil.serverTime, 1000040, 1001000);
		TimerUtil.serverTime = 5;
		Assert.InRange(TimerUtil.serverTime, 5, 100);
	}

	[Fact]
	public void APICallTimeEnd_SetsServerTimeFromTheReply_AReplyWithoutItChangesNothing_GlobalTimeRunsInWholeSeconds()
	{
		Player.Reset();
		TimerUtil.APICallTimeBegin();
		TimerUtil.APICallTimeEnd(JsonMapper.ToObject("{\"serverTime\":5000}"));
		Assert.Equal(0, GameVO.LAST_NETWORK_LATENCY);
		Assert.Equal(5000, GameVO.TIME_SERVER_TIMESTAMP);
		Assert.Equal(5000, TimerGlobal.SEVER_TIME);

		TimerUtil.APICallTimeEnd(JsonMapper.ToObject("{\"other\":1}"));
		Assert.Equal(5000, TimerGlobal.SEVER_TIME);

		Player.Run(2.5f);
		// 2.5 seconds of run time moves 5000 to 5002, so the fraction is dropped.
		Assert.Equal(5002, TimerGlobal.SEVER_TIME);
	}

	[Fact]
	public void CoinLeaveTime_IsKeptPerUser_NoUserReadsZero()
	{
		Player.Reset();
		DataPort.user.data = null;
		TimerGlobal.COINLEAVE_TIME = 42;
		Assert.Equal(0, TimerGlobal.COINLEAVE_TIME);

		DataPort.user.data = new User(JsonMapper.ToObject("{\"uid\":3}"));
		TimerGlobal.COINLEAVE_TIME = 42;
		// The value is keyed by uid, so uid 4 reads 0 and uid 3 reads its 42 again.
		DataPort.user.data.uid = 4;
		Assert.Equal(0, TimerGlobal.COINLEAVE_TIME);
		DataPort.user.data.uid = 3;
		Assert.Equal(42, TimerGlobal.COINLEAVE_TIME);
	}
}
