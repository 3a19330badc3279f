/*
 * Holds one current treasure log entry per pid, stored in PlanTreasureLogData records inside a
 * lazily built list. Load merges JSON records: the first record for a pid creates the entry, later
 * ones overwrite it in place, and onValueChanged fires once per record with that entry.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
//宝箱log
public class Port_PlanTreasureLog : IPort
{
	public System.Action<User_planTreasureLog> onValueChanged;
	private List<PlanTreasureLogData> listsData;

	public Port_PlanTreasureLog():base(){

	}

	public void Load(JsonData jsonData){
		// A null payload is ignored and fires no event.
		if(jsonData==null){
			return;
		}
		if(jsonData.IsArray){
			for(int i=0;i<jsonData.Count;i++){
				AddUserData(jsonData[i]);
			}
		}
		else{
			AddUserData(jsonData);
		}
	}
	
	private void AddUserData(JsonData jsonData){
		int pid=(int)jsonData["pid"];
		PlanTreasureLogData data=GetData(pid);
		
		// This method never adds a second entry, so queue[0] is the pid's current log.
		if(data.queue.Count==0){
			User_planTreasureLog log=new User_planTreasureLog(jsonData);
			data.queue.Add(new User_planTreasureLog(jsonData));
		}
		else{
			data.queue[0].SetData(jsonData);
		}
		if(onValueChanged!=null){
			onValueChanged.Invoke(data.queue[0]);
		}
	}
	public PlanTreasureLogData GetData(int pid){
		if(listsData==null){
			listsData=new List<PlanTreasureLogData>();
		}
		// Linear search by pid; a missing pid gets a new record appended, so GetData never returns
		// null.
		PlanTreasureLogData data=listsData.Find((PlanTreasureLogData d)=>{
			return d.pid==pid;
		});
		if(data==null){
			data=new PlanTreasureLogData();
			data.pid=pid;
			listsData.Add(data);
		}
		return data;
	}
	public List<User_planTreasureLog> GetDataAll(int pid){
		PlanTreasureLogData data=GetData(pid);
		return data.queue;
	}
	
	public void Destroy(){
		onValueChanged=null;
	}

}
public class PlanTreasureLogData{
	public int pid;
	public Dictionary<int,int> keys=new Dictionary<int, int>();
	public List<User_planTreasureLog> queue=new List<User_planTreasureLog>();
	
	public PlanTreasureLogData(){
		
	}
	public PlanTreasureLogData(int pid){
		this.pid=pid;
	}

}
