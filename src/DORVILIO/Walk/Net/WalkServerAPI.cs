/*
 * Connects the walk scene to the socket server. Outgoing calls send the local player's moves,
 * actions, room entry and room exit. Handlers registered in InitEventListener turn incoming SE,
 * SL, SN and SR messages into changes to remote players and treasure chests. Remote roles are
 * handled by RemoteRoleManager, which forwards to one shared static RemoteRoleCreater.
 * InitEventListener must run first, because it stores the instance's manager in the static RM that
 * the static helpers use. A static isLeaving flag, set by LeaveRoom(true) and cleared by
 * BroadcastMoveData, makes the SR handler ignore messages in between.
 */
using System;
using UnityEngine;
using LitJson;

namespace DORVILIO.Walk.Net
{
	public class WalkServerAPI
	{
		private RemoteRoleManager roleManager = new RemoteRoleManager();
		/// <summary>
		/// Static copy of roleManager, set in InitEventListener; until then every static helper
		/// that checks it does nothing.
		/// </summary>
		private static RemoteRoleManager RM;
		
		public WalkServerAPI ()
		{
		}
		
		private static bool isLeaving = false;
		
		private string GetUID(LitJson.JsonData json)
		{
			return json["uid"].ToJson();
		}
		
		public void InitEventListener ()
		{
			RM = roleManager;	
			
			Server.SocketServer.AddHandleOnce("SE", (j)=>{
				if(!j.Contains("uid")) return;
			});
			
			Server.SocketServer.AddHandleOnce("SL", (j)=>{
				if(!j.Contains("uid")) return;
				roleManager.RemoveRemoteRole(GetUID(j));
			});
			
			Server.SocketServer.AddHandleOnce("SN", (j)=>{
				if(!j.Contains("uid")) return;
				roleManager.RemoveRemoteRole(GetUID(j));
			});
			
			// SR messages carry a "d" string that may hold several markers. Each check below sees
			// d as earlier branches left it, because the B@, L@, D@ and E@ branches strip their
			// marker from d.
			Server.SocketServer.AddHandleOnce("SR", (j)=>{
				if(!j.Contains("d")) return;
				
				if(isLeaving) return;
				
				string d = (string)j["d"];
				if(d.Trim().Equals(string.Empty))
					return;
				
				// B@ carries remote role moves joined by '^'; each piece from ToArray('^') goes to
				// UpdateRemoteRole.
				if(d.IndexOf("B@") > -1)
				{
					d = d.Replace("B@", string.Empty);
					WalkData wd;
					string[] ws = d.ToArray('^');
					for(int i=0;i<ws.Length;i++)
					{
						roleManager.UpdateRemoteRole(ws[i]);
					}
				}
				
				if(d.IndexOf("L@") > -1)
				{
					// After L@ comes the uid of one role to remove; an empty remainder ends the
					// handler.
					d = d.Replace("L@", string.Empty);
						if(d.Equals(string.Empty))
						return;
					roleManager.RemoveRemoteRole(d);
				}
				
				// 清除角色
				if(d.IndexOf("C@") > -1)
				{
					if(RM != null)
					{
						RM.RemoveRemoteAll();
					}
					
					// After all remote roles are cleared, the current town is requested again
					// through Main.GotoTown.
					LitJson.JsonData jsonData = new LitJson.JsonData();
					jsonData["town"] = ControllerMap.curSence;
					SocketController.api("Main.GotoTown", jsonData, null, true);
				}
				
				// 第二次刷新宝箱
				if(d.IndexOf("D@") > -1)
				{
					d = d.Replace("D@", string.Empty);
					WalkData wd;
					string[] ds = d.ToArray('^');

					// 判断是否请求了所有宝箱
					if(GulfTreasureChestContorller.instance != null && ds.Length >= 10)
					{
						GulfTreasureChestContorller.instance.HideAllChest();	
					}

					// Each '^' piece is split again by '|' and loaded as one chest. For example,
					// 12 pieces hide all chests first, load 12, then UpdateChest refreshes the
					// view.
					for(int i = 0; i < ds.Length; i++)	
					{
						DataPort.chest.LoadUserChestCommon(ds[i].ToArray('|'));
					}

					if(GulfTreasureChestContorller.instance != null)

					{
						GulfTreasureChestContorller.instance.UpdateChest();	
					}
				}

				// 宝箱刷新时间
				if(d.IndexOf("E@") > -1)
				{
					d = d.Replace("E@", string.Empty);
					// The remainder must be a plain integer, or int.Parse throws and the handler
					// stops here.
					DataPort.chest.chestET = int.Parse(d);
				}
				
				// 隐藏在线
				if(d.IndexOf("F@") > -1)
				{
					ClearRemotes();
				}

				// 宝箱倒计时
				if(d.IndexOf("R1@") > -1)
				{
					if(GulfTreasure.instance != null)
					{
						GulfTreasure.instance.ShowChestTime();
					}
				}

				// 宝箱特效
				if(d.IndexOf("R2@") > -1)
				{
					if(GulfTreasure.instance != null)
					{
						GulfTreasure.instance.ShowEffChest();
					}else{
						// With no GulfTreasure instance, the first '|' field is shown in colour in
						// a tip that links to GulfTreasure and closes after 10.
						string words = d.Replace("R2@", string.Empty);
						string[] wordGos = words.ToArray('|');

						TipGotoData ticketTip = new TipGotoData();
						ticketTip.info = "<color=#FFF36EFF>" + wordGos[0] + "</color>" + Language.Get(28006);
						ticketTip.tipGotoType = TipGotoType.GulfTreasure;	
						ticketTip.closeTime = 10;
						DataPort.tip.ViewGoto(ticketTip);
					}
					
				}

				// 开启宝箱/购买宝箱
				if(d.IndexOf("R3@") > -1)
				{
					Debug.Log(d);
					string words = d.Replace("R3@", string.Empty);
					string[] wordGos = words.ToArray('|');
					// The optional second '|' field sets buyChestET; a single field leaves it
					// unchanged.
					if(wordGos.Length > 1)
					{
						DataPort.chest.buyChestET = int.Parse(wordGos[1]);
					}

					if(GulfTreasure.instance != null)
					{
						TipGotoData ticketTip = new TipGotoData();
						ticketTip.info = "<color=#FFF36EFF>" + wordGos[0] + "</color>" + Language.Get(28006);
						ticketTip.isShowBtn = false;
						ticketTip.closeTime = 120;
						DataPort.tip.ViewGoto(ticketTip);
					}else{
						// With no GulfTreasure instance, the name is stored in tipR3Name instead
						// of being shown as a tip.
						GulfTreasure.tipR3Name = wordGos[0];
					}
				}
			});
			
			// 换装
			Server.SocketServer.AddHandleOnce("SE", (j)=>{
				if(!j.Contains("uid")) return;
				roleManager.UpdateRemoteRoleEquie(GetUID(j), EquieData.FromJsonData(j));
				
			});
		}

        public static void clearRoles()
        {
            if (RM != null)
            {
                RM.RemoveRemoteAll();
            }

        }
		
		/// <summary>
		/// Removes every handler registered under each message name.
		/// </summary>
		public void CleanEventListener ()
		{
			Server.SocketServer.RemoveAll("SE");
			Server.SocketServer.RemoveAll("SN");
			Server.SocketServer.RemoveAll("SL");
			Server.SocketServer.RemoveAll("SR");
			Server.SocketServer.RemoveAll("SG");
			Server.SocketServer.RemoveAll("SE");
		}
		
		public static void GetMoveData()
		{
		}
		
		public static void BroadcastMoveData(WalkData data)
		{
			// Nothing is sent while no user data is loaded. Otherwise the move is written into a
			// fresh JsonData and sent as W.B, and isLeaving is cleared so SR messages are handled
			// again.
			if(DataPort.user == null || DataPort.user.data == null)return;
		    LitJson.JsonData jsonData = new LitJson.JsonData();
			SocketController.api2("W.B", 
			              data.ToJsonData(jsonData), 
			              (j)=>{},
			              true);
			isLeaving = false;
		}
        
		public static void ACT(string data)
		{
			// The action string is wrapped under "d" and sent as W.A, again only when user data
			// exists.
			if(DataPort.user == null || DataPort.user.data == null)return;
			LitJson.JsonData jsonData = new LitJson.JsonData();
			jsonData["d"] = data;
			SocketController.api2("W.A", 
			              jsonData, 
			              (j) => {},
			              true);
		}

		public static void EnterRoom(WalkData data, EquieData equie)
		{
			// The message holds tosig "SE" and the current town. The walk data and then the
			// equipment are written onto the same object before it is sent as W.E.
			LitJson.JsonData jsonData = new LitJson.JsonData();
			jsonData["tosig"] = "SE";
			jsonData["town"] = ControllerMap.curSence;

			SocketController.api("W.E",
			                     equie.ToJsonData(data.ToJsonData(jsonData)), 
			              (j) => {},
			              true);
		}
		
		public static void LeaveRoom(bool del = false)
		{
			// With del true, isLeaving blocks SR handling, all remote roles are removed and W.L is
			// sent; otherwise remote roles are only hidden.
			if(del)
			{
				isLeaving = true;
				ClearRemotes();
				LitJson.JsonData jsonData = new LitJson.JsonData();
				SocketController.api2("W.L", 
				              jsonData, 
				              (j)=>{},
				              true);
			}else{
				HideRemotes();
			}
		}
		
		public static void HideRemotes()
		{
			if(RM != null)
			{
				RM.HideRemoteAll();
			}
		}
		
		public static void ShowRemotes()
		{
			if(RM != null)
			{
				RM.ShowRemoteAll();
			}
		}
		
		public static void ClearRemotes()
		{
			if(RM != null)
			{
				RM.RemoveRemoteAll();
			}
		}
	}
	
	/// <summary>
	/// Wraps the static remoteRoleCreater. The remove, hide and show calls are skipped while it is
	/// unset, but UpdateRemoteRole requires it to be set.
	/// </summary>
	public class RemoteRoleManager
	{
		public static RemoteRoleCreater remoteRoleCreater;
		
		public RemoteRoleManager()
		{
		}
		
		public void RemoveRemoteRole(string uid)
		{
			if(remoteRoleCreater)
			{
				remoteRoleCreater.Delete(uid);
			}
		}
		
		public void RemoveRemoteAll()
		{
			if(remoteRoleCreater)
			{
				remoteRoleCreater.DeleteAll();
			}
		}
		
		public void HideRemoteAll()
		{
			if(remoteRoleCreater)
			{
				remoteRoleCreater.HideAll();
			}
		}
		
		public void ShowRemoteAll()
		{
			if(remoteRoleCreater)
			{
				remoteRoleCreater.ShowAll();
			}
		}
		
		public void UpdateRemoteRole(string msg)
		{
			remoteRoleCreater.RecvMove(msg);
		}
		
		public void UpdateRemoteRoleEquie(string uid, EquieData equie)
		{
		}
	}
}
