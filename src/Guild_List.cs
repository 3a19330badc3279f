/*
 * Paged list of guilds for a player without one, with search by id, a create button and an exit
 * cooldown timer. The static Show checks membership and calls RefreshList, whose Guild.open reply
 * opens GuildMain or GuildList. OnBeforeEnter binds dataList to DataPort.guild.userGuildList.
 * Drawing the cell at nextIndex requests more guilds through refreshNew. The static instance lets
 * cells and other panels close or reload the list. OnDestroy cancels the timer, clears the
 * instance, deletes the apply records and empties the shared list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Hashtable = System.Collections.Hashtable;
using LitJson;
using System.Collections.Generic;
public class Guild_List : DataListController<User_guild> {

	[SerializeField]InputField txtID;
	[SerializeField]Text txt_ColdTime;
	[SerializeField]GameObject timeObj;
	User_guild_member userm;
	

	public static Guild_List instance;


	/// <summary>
	/// Starts at 9 and grows by 10, so a fetch is triggered when rows 9, 19, 29 and so on are
	/// drawn.
	/// </summary>
	private int nextIndex = 9;//加载翻页的下一页

	//已经显示的平台ID列表
	List<string> listStrID = new List<string>();
	protected override void Awake(){
		instance = this;
		// The template cell is hidden before base.Awake, so the template itself stays hidden.
		prefabCell.gameObject.SetActive(false);//先把预制体给隐藏了
		base.Awake();
	}
	void Start () {
		init();
	}
	
	/// <summary>
	/// 进入前的调用
	/// </summary>
	public void OnBeforeEnter(){
		dataList = DataPort.guild.userGuildList;
	}

	void init(){
		Reload();
		userm = DataPort.guild.GetMyMember();
		// updataTime runs immediately and then every second until OnDestroy cancels it.
		InvokeRepeating("updataTime",0,1);
	}

	public void updataTime(){
		if(userm != null){
			// Remaining cooldown is exitTime minus server time plus 10 seconds. For example,
			// exitTime 1000 at time 995 gives 15. The timer stays visible while the value is 0 or
			// more.
			int showTime = userm.exitTime - Singleton.Instance.curServerTime + 10;
			if(showTime > -1){
				string strTime = "0";
				strTime = Func.dateFormat("h:m",showTime);
				txt_ColdTime.text = Language.Get(23105,new string[1]{strTime.ToString()},'?');
				timeObj.gameObject.SetActive(true);
			}else{
				timeObj.gameObject.SetActive(false);
			}
		}else{
			timeObj.gameObject.SetActive(false);
		}
	}
	
	protected  override void OnNewCell(RectTransform cell,int i){
		cell.gameObject.SetActive(true);
	}
	protected override void OnUpdateCell(RectTransform cell, int i){
		Guild_ListCell c = cell.GetComponent<Guild_ListCell>();
		c.setData(dataList[i]);

		if(i == nextIndex){
			nextIndex+=10;
			refreshNew();
		}

	}
	public void onChangeText(){
		string text = txtID.text;
		System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("-");
		// Every '-' is removed from the id field as the player types.
		txtID.text = reg.Replace(text,"");
	}

	public void OnClickCreate(){
		Guild_Create.Show(transform.parent);
	}

	public void OnClickSearch(){
		if(txtID.text.Length < 1){
			DataPort.tip.ViewSys(Language.Get(23106,null,'#'));
			return;
		}
		JsonData sendData = new JsonData();
		sendData["id"] = System.Convert.ToInt32(txtID.text);
		SocketController.api("Guild.search",sendData,(JsonData _m)=>{
			
			if(_m.Contains("guild")){
				User_guild data = new User_guild(_m["guild"]);
				Guild_ApplyInfo.Show(MainController.ContainerTop.transform,data);
			}
		});
	}


	public static bool Show(object _opendata=null){
		User_guild_member myMemberData = DataPort.guild.GetMyMember();
		if(myMemberData != null){
			// Show fetches and returns true when there is no member record or its gid is 0. A
			// player already in a guild gets false.
			if(myMemberData.gid == 0){
				RefreshList(_opendata);
				return true;
			}
		}else{
			RefreshList(_opendata);
			return true;
		}
		return false;
	}

	/// <summary>
	/// 获取数据
	/// </summary>
	private static void RefreshList(object _opendata=null){
		JsonData sendData = new JsonData();
		sendData["idstr"] = string.Empty;
		SocketController.api("Guild.open",sendData,(JsonData _m)=>{
			if(_m.Contains("user_guild")){
				// Both keys are checked independently, so one reply could open both views.
				MainController.OpenUI("GuildMain",null,_opendata);
			}

			if(_m.Contains("guildlist")){
				MainController.OpenUI("GuildList");
			}
		});
	}

	/// <summary>
	/// 刷新界面
	/// </summary>
	private void refreshNew(){
		JsonData sendData = new JsonData();
		// Builds a comma-separated list of every id already shown, such as "3,7,12", for the next
		// Guild.open request.
		string strID = string.Empty;;
		for(int i= 0;i<dataList.Count;i++){
			if(i == 0){
				strID +=dataList[i].id;
			}else{
				strID +=","+dataList[i].id;
			}
		}
		sendData["idstr"] = strID;
		SocketController.api("Guild.open",sendData,(JsonData _m)=>{
			if(_m.Contains("guildlist")){
				// Rebinds to the shared list, which the Guild.open reply updates, and then
				// redraws.
				dataList = DataPort.guild.userGuildList;
				Reload();
			}
		});
	}

	public void OnClickClose(){
		MainController.CloseUI("GuildList",false);
	}
	
	void OnDestroy(){
		CancelInvoke();
		instance = null;
		if(DataPort.guild != null){
			DataPort.guild.DeleteMyApply();
			DataPort.guild.userGuildList.Clear();
		}
	}

}
