/*
 * One row in the guild list, showing name, member count against capacity, join requirements, icon
 * and an apply button. setData computes capacity as the base max for the guild level plus the
 * member science count. It then sets the button in the same order as Guild_ApplyInfo. OnClickApply
 * checks capacity, level, power and the exit cooldown, showing a specific tip for each, then sends
 * Guild.applyGuild. OnClickThis opens the detail panel for this guild.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;

public class Guild_ListCell : MonoBehaviour {

	[SerializeField] Text txt_name;
	[SerializeField] Text txt_num;
	[SerializeField] Text txt_info;
	
	[SerializeField] Button btn_Apply;
	[SerializeField] Text txt_btn;

	[SerializeField] Guild_IconCell icoCell;

	User_guild vo;
	Base_guild baseGuild;
	User_guild_science usScience;
	void Awake (){
	}

	void Start () {

	}
	public void setData(User_guild _vo) {
		vo = _vo ;

		// A null guild leaves the row's texts and button as they were.
		if(vo == null){
			return;
		}

		usScience = vo.GetUserGuildScience(GuildScienceType.MEMBER);
		baseGuild = Singleton.Instance.DBH.SelectFirstDB<Base_guild>("base_guild","lv="+vo.lv);
		txt_name.text = vo.name;
		// Example: 18 members, max 20 and a science count of 5 show "(18/25)".
		txt_num.text = Language.Get(23107,null,'#')+ "("+vo.num+"/"+(baseGuild.max + usScience.Count())+")";
		string limitCondition = string.Empty;
		// Only requirements above 0 are listed, and the level line ends with a newline. With
		// neither requirement, the row shows a separate text key instead.
		if(vo.lvclaim > 0){
			limitCondition = limitCondition + Language.Get(23108,null,'#')+vo.lvclaim+"\n";
		}
		if(vo.fightclaim > 0){
			limitCondition = limitCondition+Language.Get(23109,null,'#')+vo.fightclaim;
		}
		txt_info.text = limitCondition.Equals(string.Empty) ? Language.Get(23110,null,'#') : limitCondition;

		icoCell.setData(vo.iconid);

		if(DataPort.guild.GetMyApplyBuyGID(vo.id) != null){
			txt_btn.text = Language.Get(23097,null,'#');
			btn_Apply.interactable = false;
			Func.SetGrey(btn_Apply.gameObject,true,true,true);
			return;
		}

		if(vo.num >= baseGuild.max + usScience.Count()){
			txt_btn.text = Language.Get(23098,null,'#');
			btn_Apply.interactable = false;
			Func.SetGrey(btn_Apply.gameObject,true,true,true);
			return;
		}

		if(vo.lvclaim > DataPort.user.data.lv || vo.fightclaim > DataPort.user.data.fight){
			txt_btn.text = Language.Get(23098,null,'#');
			btn_Apply.interactable = false;
			Func.SetGrey(btn_Apply.gameObject,true,true,true);
			return;
		}

		txt_btn.text = Language.Get(23098,null,'#');
		btn_Apply.interactable = true;
		Func.SetGrey(btn_Apply.gameObject,false,true,true);
	}

	public void OnClickApply(){

		// Capacity, level and power are re-checked here so each failure gets its own tip. setData
		// shows one shared label for all of them.
		if(vo.num >= baseGuild.max + usScience.Count()){
			DataPort.tip.ViewSys(Language.Get(23111,null,'#'));
			return ;
		}

		if(vo.lvclaim > DataPort.user.data.lv){
			DataPort.tip.ViewSys(Language.Get(23112,null,'#'));
			return;
		}
		if(vo.fightclaim > DataPort.user.data.fight){
			DataPort.tip.ViewSys(Language.Get(23113,null,'#'));
			return;
		}
		
		User_guild_member memberModel = DataPort.guild.GetMyMember();
		// Uses the same cooldown formula as the list's timer, including the extra 10 seconds.
		if(memberModel != null && memberModel.exitTime - Singleton.Instance.curServerTime+10 >0){
			int showTime = memberModel.exitTime - Singleton.Instance.curServerTime+10 ;
			string strTime = "0";
			strTime = Func.dateFormat("h:m",showTime);
			DataPort.tip.ViewSys(Language.Get(23114,new string[1]{strTime},'?'));
			return;
		}

		JsonData sendData = new JsonData();
		sendData["gid"] = vo.id;
		
		SocketController.api("Guild.applyGuild",sendData,(JsonData _m)=>{
			// The reply body is not read. Membership is read again from DataPort.guild: a nonzero
			// gid means the player joined and the list closes, and otherwise the list reloads.
			memberModel = DataPort.guild.GetMyMember();
			if(memberModel != null && memberModel.gid != 0){
				DataPort.tip.ViewSys(Language.Get(23115,null,'#'));
				Guild_List.instance.OnClickClose();
			}else{
				Guild_List.instance.Reload();
			}
		});
	}

	public void OnClickThis(){
		// vo is passed as open data to the GuildApplyInfo panel, whose OnEnterBrfor accepts only a
		// User_guild.
		MainController.OpenUI("GuildApplyInfo",MainController.ContainerTop,vo);
	}

	protected void OnDestroy(){
	}
}
