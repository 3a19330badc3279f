/*
 * Static Login and EnterNode entry points whose bodies do nothing when called.
 */
using LitJson;
using FluorineFx.AMF3;
using FluorineFx;
using Server.Protocal;
using OldAPI;
using Server.API;
using Server.Net;

namespace OldAPI {
	public class RoomAPI {
		public static void Login(string uid) {
		}

		public static void EnterNode(string gid, string path) {
		}
	}
}
