/*
 * Grid picker for choosing a guild icon. OnBeforeEnter reads the current icon id from the
 * pipeline, remembers it in oldID, and loads the base_guild_icon rows. Each cell reports clicks
 * through SelectCell, which stores the choice and reloads so every cell redraws its highlight.
 * OnClickYes applies a changed choice only locally while Guild_List exists, as in the creation
 * flow. Otherwise it submits the choice to the server and closes once the server confirms.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
/// <summary>
/// 行会更换图标
/// </summary>
public class Guild_ChangeIcon : GridDataListController<Base_guildIcon> {

	int selectID;
	int oldID;
	protected override void Awake(){
		base.Awake();

	}

	void Start(){
		tbView.ReloadData();
	}
	
	/// <summary>
	/// 进入前的调用
	/// </summary>
	public void OnBeforeEnter(){
		object bobject = UIViewPipeline.Get("GuildChangeIcon");
		if(bobject.GetType() != typeof(int)){
			return;
		}
		// oldID is set only here, so OnClickYes compares the final choice against the icon that
		// was current on entry.
		selectID = (int)bobject;
		oldID = selectID;
		dataList = Singleton.Instance.DBH.SelectDB<Base_guildIcon>("base_guild_icon","1");
	}

	protected override void OnNewCell(RectTransform cell,int i){
		cell.gameObject.SetActive(true);
	}
	
	protected override void OnUpdateCell(RectTransform cell, int i){
		Guild_ChangeIconCell c = cell.GetComponent<Guild_ChangeIconCell>();
		c.setData(dataList[i],selectID,(int p)=>{
			SelectCell(p);
		});
	}

	private void SelectCell(int id){
		selectID = id;
		Reload();
	}

	public void OnClickCell (){
	}

	public void OnClickYes(){
		// An unchanged choice skips any update and just closes.
		if(oldID != selectID){
			// Guild_Create listens to DataPort.guild's onChangedIcon, so this local change is how
			// the chosen icon reaches the creation form.
			if(Guild_List.instance != null){
				//创建行会界面调用
				DataPort.guild.changeIcon(selectID);
			}else{
				toServer();
				// Returning keeps the picker open until the server reply arrives; toServer closes
				// it only on a user_guild response.
				return;
			}
		}
		OnClickClose();
	}

	public void OnClickClose(){
		MainController.CloseUI("GuildChangeIcon",false);
	}

	/// <summary>
	/// 向服务器提交
	/// </summary>
	void toServer(){
		JsonData sendData = new JsonData();
		sendData["iconid"] = selectID;
		sendData["gid"] = DataPort.guild.userGuild.id;
		SocketController.api("Guild.changeIcon",sendData,(JsonData _m)=>{
			if(_m.Contains("user_guild")){
				DataPort.guild.changeIcon(selectID);
				OnClickClose();
			}
		});

	}

	protected  void OnDestroy () {
		
	}

}
