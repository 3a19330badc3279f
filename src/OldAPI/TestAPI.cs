/*
 * Sends test calls to the server over NetChannels.link. Three of them register a reply callback
 * under a fresh sig before sending, so a fast reply still finds it.
 */
using System;
using LitJson;
using FluorineFx.AMF3;
using FluorineFx;
using Server.Protocal;
using OldAPI;
using Server.API;
using Server.Net;

namespace OldAPI {
	public class TestAPI {
		public static void CurVisitors(JsonData json, Action<JsonData> callback) {
			// The callback is stored under the same string placed in json "sig", which
			// APIDispatcher reads back as the reply's name to find and remove it.
			string sig = MainDispatcher.dynamicSig.GetSig().ToString();
			json["sig"] = sig;
			MainDispatcher.callbacks.Set(sig, callback);
			ServerAPI.Call(NetChannels.link, "TestAPI.CurVisitors", json);
		}

		public static void EnterNode(JsonData json) {
			// This is a fixed sig with no callback, so the reply only reaches the SIG_ENTER_ROOM
			// log line in APIDispatcher.
			json["sig"] = MainDispatcher.SIG_ENTER_ROOM;
			ServerAPI.Call(NetChannels.link, "TestAPI.EnterNode", json);
		}

		public static void PrintGameNum(JsonData json, Action<JsonData> callback) {
			string sig = MainDispatcher.dynamicSig.GetSig().ToString();
			json["sig"] = sig;
			MainDispatcher.callbacks.Set(sig, callback);
			ServerAPI.Call(NetChannels.link, "MapAPI.PrintGameNum", json);
		}

		public static void NodeUserNum(JsonData json, Action<JsonData> callback) {
			int sig = MainDispatcher.dynamicSig.GetSig();
			json["sig"] = sig.ToString();
			MainDispatcher.callbacks.Set(sig.ToString(), callback);
			ServerCmd.GameAPI(NetChannels.link, "Common.NodeUserNum", json, "1002");
		}
	}
}
