/*
 * Tracks pending server requests and relays network events to static listeners. MsgTimer counts
 * calls to Begin against calls to End and shows the loading indicator while any are open. Its
 * DoUpdate, polled from outside, ends one request and raises NetDispatcher.SendTimeout once
 * limitTime milliseconds have passed since the latest Begin. NetDispatcher turns each network
 * occurrence into an optional static event, and ServerAPI hands calls straight to ServerCmd.
 */
using UnityEngine;
using Server.Tools;
using Server.Objects;
using LitJson;
using Server.Net;
using System;

namespace Server.API
{
    public class MsgTimer
    {
        private long beginTime;
        private long checkTime;
        private long limitTime;
        private bool isTimeout;
        private int counter;
        private int serial;

        /// <summary>
        /// Set by every constructor call, so clear() acts on the most recently built timer.
        /// </summary>
        private static MsgTimer singleton;
        public MsgTimer(long ms)
        {
            // Random.Range with int bounds excludes the upper bound, so this gives 1 to 9998.
            serial = UnityEngine.Random.Range(1, 9999);
            counter = 0;
            limitTime = ms;
            singleton = this;
        }
        private static System.Object lockObject = new System.Object();
        /// <summary>
        /// Zeroes the count without touching beginTime, so isRun turns false and DoUpdate stops
        /// checking until the next Begin.
        /// </summary>
        public static void clear()
        {
            if (singleton != null)
            {
                singleton.counter = 0;
            }
        }

        //外部触发重新设置时间
        public void SetLimit(long ms)
        {
            // Restarts the clock and zeroes the count, so the new limit is only checked after
            // Begin is called again.
            limitTime = ms;
            beginTime = TimerUtil.millisecond;
            counter = 0; //不需要进行开始和结束的标示
        }
        public bool isRun { get { return counter > 0; } }

        public void DoUpdate()
        {
            if (!isRun) return;
            checkTime = TimerUtil.millisecond;			//当前时间
            // Example: limitTime 10000 and Begin at 5000 ms means the first DoUpdate at or after
            // 15000 ms fires. beginTime is not reset here, so with two open requests the count
            // drops to one and the next DoUpdate fires again at once.
            if (checkTime >= beginTime + limitTime)		//如果当前时间超过开始时间和间隔时间之和，则触发到时事件
            {
                End();
                NetDispatcher.SendTimeout();
            }
        }

        public void Begin()
        {
            // Each Begin restarts the window, so the timeout is measured from the newest request,
            // not the oldest.
            beginTime = TimerUtil.millisecond;		//记录开始时间
            lock (lockObject)
            {
                counter++;
            }
            if (counter > 0)
            {
                SocketController.showLoading();
            }
        }
        public void End()
        {
            lock (lockObject)
            {
                counter--;
                // Clamping at zero keeps a surplus End from driving the count negative, which
                // would keep isRun false even after the next Begin.
                if (counter <= 0)
                {
                    SocketController.hideLoading();
                    counter = 0;
                }
            }
        }
    }

    public class NetDispatcher
    {
        public static event Action<JsonData> EvConnect;
        public static event Action<JsonData> EvDisconnect;
        public static event Action EvSendNoConnection;
        public static event Action EvSendTimeout;
        public static event Action EvSendBegin;
        public static event Action EvSendEnd;

        /// <summary>
        /// 游戏网络连接
        /// </summary>
        public static void Connect(JsonData jsondata)
        {
            // Each dispatcher checks for null first, since raising an event that has no
            // subscribers would throw.
            if (EvConnect != null)
            {
                EvConnect(jsondata);
            }
        }

        /// <summary>
        /// 游戏网络断开
        /// </summary>
        public static void Disconnect(JsonData jsondata)
        {
            if (EvDisconnect != null)
            {
                EvDisconnect(jsondata);
            }
        }

        /// <summary>
        /// 无法发送消息
        /// </summary>
        public static void SendNoConnection()
        {
            if (EvSendNoConnection != null)
            {
                EvSendNoConnection();
            }
        }

        /// <summary>
        /// 消息超时
        /// </summary>
        public static void SendTimeout()
        {
            if (EvSendTimeout != null)
            {
                EvSendTimeout();
            }
        }

        /// <summary>
        /// 开始发送消息
        /// </summary>
        public static void SendBegin()
        {
            if (EvSendBegin != null)
            {
                EvSendBegin();
            }
        }

        /// <summary>
        /// 结束发送消息
        /// </summary>
        public static void SendEnd()
        {
            if (EvSendEnd != null)
            {
                EvSendEnd();
            }
        }
    }

    public class ServerAPI
    {
        /// <summary>
        /// 发送
        /// </summary>
        public static void Call(NetChannel channel, string api, JsonData args)
        {
            ServerCmd.CommonAPI(channel, api, args);
        }

        /// <summary>
        /// 发送2
        /// </summary>
        public static void Call2(NetChannel channel, string api, JsonData args)
        {
            ServerCmd.CommonAPI2(channel, api, args);
        }
    }
}
