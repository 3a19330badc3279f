/*
 * Keeps per-pid snatch logs from JSON in two buckets, "all" and "my", each mapping a pid to a list
 * of User_planSnatchLog entries. Load feeds "all" and LoadMy feeds "my"; each record is merged by
 * id, then its list is re-sorted and cut to ten. Listeners get one onValueChanged call with null
 * per batch. GetDataAll and GetDataMy return the stored lists themselves, creating empty ones on
 * first request.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
//众筹1元购
public class Port_PlanSnatchLog : IPort
{
	public System.Action<User_planSnatchLog> onValueChanged;
	private Dictionary<string,Dictionary<int,List<User_planSnatchLog>>> dicPlanLog;
	
	public Port_PlanSnatchLog():base(){
		dicPlanLog=new Dictionary<string, Dictionary<int, List<User_planSnatchLog>>>();
		// Both buckets exist from construction on, and Clear keeps these keys, so lookups by "my"
		// and "all" need no existence check.
		dicPlanLog.Add("my",new Dictionary<int, List<User_planSnatchLog>>());
		dicPlanLog.Add("all",new Dictionary<int, List<User_planSnatchLog>>());
	}

	~Port_PlanSnatchLog(){
		onValueChanged=null;
	}

	public void Load(JsonData jsonData){
		if(jsonData.IsArray){
			for(int i=0;i<jsonData.Count;i++){
				AddUserData(jsonData[i]);
			}
		}
		else{
			AddUserData(jsonData);
		}
		// Null is passed because a batch may touch several pids, so listeners must re-read the
		// lists they care about.
		if(onValueChanged!=null){
			onValueChanged.Invoke(null);
		}
	}
	//加载自己的
	public void LoadMy(JsonData jsonData){
		if(jsonData.IsArray){
			for(int i=0;i<jsonData.Count;i++){
				AddUserDataMy(jsonData[i]);
			}
		}
		else{
			AddUserDataMy(jsonData);
		}
		if(onValueChanged!=null){
			onValueChanged.Invoke(null);
		}
	}

	private void AddUserData(JsonData jsonData){
		int pid=(int)jsonData["pid"];
		Dictionary<int,List<User_planSnatchLog>> d=dicPlanLog["all"];
		List<User_planSnatchLog> plist=GetDataAll(pid);
		// If several entries share the id, the last one wins, since the loop does not stop early.
		int index=-1;
		for(int i=0;i<plist.Count;i++){
			if(plist[i].id==(int)jsonData["id"]){
				index=i;
			}
		}
		if(index!=-1){
			plist[index].SetData(jsonData);
		}
		else{
			plist.Add(new User_planSnatchLog(jsonData));
		}
		// Sorts descending by id, so ids 3, 7, 5 become 7, 5, 3.
		plist.Sort((User_planSnatchLog a,User_planSnatchLog b)=>{
			if(a.id>b.id){
				return -1;
			}
			if(a.id<b.id){
				return 1;
			}
			return 0;
		});
		// With eleven entries, RemoveRange(10,1) drops the lowest id, which may be the record just
		// added.
		if(plist.Count>10){
			plist.RemoveRange(10,plist.Count-10);
		}
	}
	
	private void AddUserDataMy(JsonData jsonData){
		int index=-1;
		int pid=(int)jsonData["pid"];
		Dictionary<int,List<User_planSnatchLog>> d=dicPlanLog["my"];
		List<User_planSnatchLog> plist=GetDataMy(pid);
		for(int i=0;i<plist.Count;i++){
			if(plist[i].id==(int)jsonData["id"]){
				index=i;
			}
		}
		if(index!=-1){
			plist[index].SetData(jsonData);
		}
		else{
			plist.Add(new User_planSnatchLog(jsonData));
		}
		plist.Sort((User_planSnatchLog a,User_planSnatchLog b)=>{
			if(a.id>b.id){
				return -1;
			}
			if(a.id<b.id){
				return 1;
			}
			return 0;
		});
		if(plist.Count>10){
			plist.RemoveRange(10,plist.Count-10);
		}
	}
	public List<User_planSnatchLog> GetDataAll(int pid){
		Dictionary<int,List<User_planSnatchLog>> d=dicPlanLog["all"];
		// An unseen pid gets an empty list registered, so the result is never null and callers can
		// append to it directly.
		if(!d.ContainsKey(pid)){
			List<User_planSnatchLog> plist=new List<User_planSnatchLog>();
			d.Add(pid,plist);
		}
		return dicPlanLog["all"][pid];
	}
	public List<User_planSnatchLog> GetDataMy(int pid){
		Dictionary<int,List<User_planSnatchLog>> d=dicPlanLog["my"];
		if(!d.ContainsKey(pid)){
			List<User_planSnatchLog> plist=new List<User_planSnatchLog>();
			d.Add(pid,plist);
		}
		return dicPlanLog["my"][pid];
	}
	
	
	public void Clear(){
		// Each list is emptied before its dictionary is cleared, so a list a caller still holds
		// also ends up empty.
		foreach(Dictionary<int,List<User_planSnatchLog>> a in dicPlanLog.Values){
			foreach(List<User_planSnatchLog> list in a.Values){
				list.Clear();
			}
			a.Clear();
		}
	}

	public void Destroy(){
		Clear();
		onValueChanged=null;
	}
}
