/*
 * Keeps clock values. millisecond reads local time, and serverTime advances a stored server time
 * by local elapsed milliseconds. APICallTimeBegin and APICallTimeEnd estimate one-way latency and
 * update the global server timestamps.
 */
using System;
using LitJson;
using Server.API;
using UnityEngine;

namespace Server.Tools
{
	public class TimerUtil
	{
		private static long _servertime = 0;
		private static long _lastGetTime = 0;

		public static long millisecond {
			// DateTime ticks are 100 ns each, so dividing by 10000 gives milliseconds.
			get { return System.DateTime.Now.Ticks / 10000; }
		}

		public static long gameTime {
			get;
			set;
		}
			
		public static long timeDelay {
			get;
			set;
		}

		public static long serverTime {
			get
			{
				// Each read adds the local time elapsed since the last read or set: set to 5000
				// and read 200 ms later, it yields 5200.
				_servertime += millisecond - _lastGetTime;
				_lastGetTime = millisecond;
				return _servertime;
			}
			set
			{ 
				_servertime = value;
				_lastGetTime = millisecond;
			}
		}

		static long calltime = 0;
		public static void APICallTimeBegin()
		{
			calltime = millisecond;
		}

		public static void APICallTimeEnd(JsonData content)
		{
			if (!content.Keys.Contains ("serverTime"))
				return;
			long serverTime = (int)content ["serverTime"];
			// Takes half the round trip since APICallTimeBegin in milliseconds, then
			// integer-divides by 1000: a 3000 ms round trip gives 1500, stored as 1.
			long latency = (millisecond - calltime)/2;
			GameVO.LAST_NETWORK_LATENCY = latency/1000;
			GameVO.TIME_SERVER_TIMESTAMP = serverTime + GameVO.LAST_NETWORK_LATENCY;
			TimerGlobal.SEVER_TIME = GameVO.TIME_SERVER_TIMESTAMP;
		}
		
	}
}
