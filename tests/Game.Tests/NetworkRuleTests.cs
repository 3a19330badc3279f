/*
 * Checks MsgTimer's count of outstanding requests and its timeout. The static EvSendTimeout
 * handler is removed in finally so it can't fire in other tests.
 */
using Server.API;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class NetworkRuleTests
{
	[Fact]
	public void MsgTimer_CountsRequests_ClampsAtZero_TimeoutDropsOneAndIsRaised()
	{
		Player.Reset();
		int timeouts = 0;
		System.Action onTimeout = () => timeouts++;
		NetDispatcher.EvSendTimeout += onTimeout;
		try
		{
			var timer = new MsgTimer(60000);
			timer.Begin();
			timer.Begin();
			timer.End();
			Assert.True(timer.isRun);
			timer.End();
			// An End at a count of zero keeps the count at zero, so the next Begin alone runs the
			// timer again.
			timer.End();
			Assert.False(timer.isRun);
			timer.Begin();
			Assert.True(timer.isRun);
			timer.DoUpdate();
			Assert.Equal(0, timeouts);

			timer.Begin();
			// SetLimit(0) stops the timer, and an update then raises nothing.
			timer.SetLimit(0);
			Assert.False(timer.isRun);
			timer.DoUpdate();
			Assert.Equal(0, timeouts);

			timer.Begin();
			timer.Begin();
			// With two requests counted and the limit at 0, one update raises one timeout and
			// drops one request, which leaves the timer running.
			timer.DoUpdate();
			Assert.Equal(1, timeouts);
			Assert.True(timer.isRun);

			// The static clear stops this timer without holding a reference to it.
			MsgTimer.clear();
			Assert.False(timer.isRun);
		}
		finally
		{
			NetDispatcher.EvSendTimeout -= onTimeout;
		}
	}
}
