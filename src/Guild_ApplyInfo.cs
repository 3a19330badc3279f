/*
 * Shows one guild's details (name, id, notice, icon, experience bar) and lets the player apply to
 * join it. The guild arrives either through OnEnterBrfor, which reads the UIViewPipeline entry
 * "GuildApplyInfo", or through the static Show, which instantiates the prefab from the "town/ui"
 * bundle and calls setData. Both paths end in updataUI. updataUI caches the guild's member science
 * record and its level row, then sets the apply button's state. OnClickApply reuses those cached
 * values, so updataUI must have run with a guild before the button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
public class Guild_ApplyInfo : MonoBehaviour {

	[SerializeField] Text txtName;
	[SerializeField] Text txtID;
	[SerializeField] Text txtInfo;

	[SerializeField] UISliderController slide;
	[SerializeField] Text txtSlide;

	[SerializeField] Button btnApply;
	[SerializeField] Text txtApply;
	[SerializeField]Transform GuildIconCont;
	[SerializeField]GameObject GuildIconRes;
	Guild_IconCell img_icon ;

	User_guild data;
	Base_guild baseData;
	User_guild_science usScience;
	void Start () {
	
	}
	
	/// <summary>
	/// 进入前的调用
	/// </summary>
	public void OnEnterBrfor(){
		object bobject = UIViewPipeline.Get("GuildApplyInfo");
		// Only a User_guild payload is accepted; with any other type the panel keeps whatever it
		// showed before.
		if(bobject.GetType() != typeof(User_guild)){
			return;
		}
		data = bobject as User_guild;
		updataUI();
	}

	private void setData(User_guild _vo){
		data = _vo;
		updataUI();
	}

	private void updataUI(){
		if(data == null){
			return;
		}
		// usScience and baseData are kept in fields because OnClickApply reads them again for its
		// capacity check.
		usScience = data.GetUserGuildScience(GuildScienceType.MEMBER);

		baseData = Singleton.Instance.DBH.SelectFirstDB<Base_guild>("base_guild","lv="+data.lv);

		txtID.text = Language.Get(23095,null,'#') +data.id;
		txtInfo.text = data.note;
		txtName.text = data.name +" "+Language.Get(23096,null,'#')+data.lv;

		// The icon cell is instantiated once and reused on every later refresh, so repeated
		// updates do not stack icons.
		if (img_icon == null) {
			img_icon = (Instantiate (GuildIconRes) as GameObject).GetComponent<Guild_IconCell> ();
			img_icon.transform.SetParent (GuildIconCont, false);
		}
		img_icon.setData(data.iconid);

		// A zero experience requirement shows a full bar with a fixed label, which also avoids
		// dividing by zero below.
		if(baseData.exp == 0){
			txtSlide.text = "m";
			slide.fillAmount = 1;
		}else{
			txtSlide.text = "E:"+data.exp.ToString("N0")+"/"+baseData.exp.ToString("N0");
			// Example: 450 of 1000 experience gives 0.45. Values outside 0 to 1 are clamped, so
			// surplus experience still shows a full bar.
			float fillAmount = ((float)data.exp)/((float)(baseData.exp));
			if(fillAmount < 0){
				fillAmount = 0;
			}
			if(fillAmount > 1){
				fillAmount = 1;
			}
			slide.fillAmount = fillAmount ;
		}

		// Checks run in this order: an existing application, then a full guild, then unmet
		// requirements. The first one that matches disables and greys the button and returns.
		if(DataPort.guild.GetMyApplyBuyGID(data.id) != null){
			txtApply.text = Language.Get(23097,null,'#');
			btnApply.interactable = false;
			Func.SetGrey(btnApply.gameObject,true,true,true);
			return;
		}

		// Capacity is the level's base max plus the member science count. For example, max 20 plus
		// 5 gives 25 slots, so 25 members means full.
		if(data.num >= baseData.max + usScience.Count()){
			txtApply.text = Language.Get(23098,null,'#');
			btnApply.interactable = false;
			Func.SetGrey(btnApply.gameObject,true,true,true);
			return;
		}

		if(data.lvclaim > DataPort.user.data.lv || data.fightclaim > DataPort.user.data.fight){
			txtApply.text = Language.Get(23098,null,'#');
			btnApply.interactable = false;
			Func.SetGrey(btnApply.gameObject,true,true,true);
			return;
		}

		// The label uses the same text key as the blocked states; only interactability and grey
		// tint tell them apart.
		txtApply.text = Language.Get(23098,null,'#');
		btnApply.interactable = true;
		Func.SetGrey(btnApply.gameObject,false,true,true);
	}

	public void OnClickApply(){
		if(data == null){
			return;
		}
		// Only capacity is re-checked here. Level and power requirements rely on the button having
		// been disabled by updataUI.
		if(data.num >= baseData.max + usScience.Count()){
			DataPort.tip.ViewSys(Language.Get(23099,null,'#'));
			return ;
		}

		JsonData sendData = new JsonData();
		sendData["gid"] = System.Convert.ToInt32(data.id);
		// A user_guild_member reply means the player joined at once, so both this panel and the
		// guild list close. A user_guild_apply reply means an application is pending, so only this
		// panel closes.
		SocketController.api("Guild.applyGuild",sendData,(JsonData _m)=>{
			if(_m.Contains("user_guild_member")){
				DataPort.tip.ViewSys(Language.Get(23100,null,'#'));
				OnClickClose();
				if(Guild_List.instance){
					Guild_List.instance.OnClickClose();
				}
			}else if(_m.Contains("user_guild_apply")){
				DataPort.tip.ViewSys(Language.Get(23101,null,'#'));
				OnClickClose();
			}
		});
	}
	

	public void OnClickClose(){
		Destroy(gameObject);
	}


	/// <summary>
	/// If the prefab is not cached, the bundle is loaded first and the panel is built in the load
	/// callback, so setData runs only once the asset exists.
	/// </summary>
	public static void Show(Transform _parent, User_guild _vo)
	{			
		string viewName = "GuildApplyInfo";
		GameObject tres = LoadManager.GetBundleAsset<GameObject>("town/ui",viewName);
		if(tres){
			GameObject go = Instantiate(tres);
			go.transform.SetParent(_parent, false);
			go.GetComponent<Guild_ApplyInfo>().setData(_vo);	
		}else{
			AppLoad.LoadAsset("town/ui",viewName,()=>{
				tres = LoadManager.GetBundleAsset<GameObject>("town/ui",viewName);
				if (tres != null)
				{
					GameObject go = Instantiate(tres);
					go.transform.SetParent(_parent, false);
					go.GetComponent<Guild_ApplyInfo>().setData(_vo);	
				}
			});
		}



	}
	void OnDestroy(){
	}
}
