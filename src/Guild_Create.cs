/*
 * Guild creation form with a name input, icon display and cost label. Start subscribes to
 * DataPort.guild.onChangedIcon so an icon picked in GuildChangeIcon appears here; OnDestroy
 * unsubscribes and clears the static instance. UpdateUI loads the name filter list once, shows the
 * cost and picks a random starting icon id. ToJava checks the name length, banned words and
 * available funds before sending Guild.createGuild, and on success opens GuildMain.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
public class Guild_Create : MonoBehaviour {

	[SerializeField] InputField txtName;
	[SerializeField] Image imgIcon;
	[SerializeField] Text txt_money;
	int selectIndex;
	List<Base_name_filter> filters;
	public static Guild_Create instance;
	[SerializeField]Transform GuildIconCont;
	[SerializeField]GameObject GuildIconRes;
	Guild_IconCell img_icon ;
	void Start () {
		DataPort.guild.onChangedIcon += updataICON;
		instance = this;
		UpdateUI();
	}

	void UpdateUI(){
		if(filters == null){
			filters = Singleton.Instance.DBH.SelectDB<Base_name_filter> ("base_name_filter") ;	
		}
		//创建行会需要一个免费的图标，并且先显示出来供玩家更改
		List<Base_guildIcon> listIcon = Singleton.Instance.DBH.SelectDB<Base_guildIcon>("base_guild_icon","lv=1");
		// guildCreate is split on ':' and element 1 is displayed as the cost.
		txt_money.text = DataPort.BaseInit.guildCreate.ToArray(':', true, true)[1].ToString();

		if (img_icon == null) {
			img_icon = (Instantiate (GuildIconRes) as GameObject).GetComponent<Guild_IconCell> ();
			img_icon.transform.SetParent (GuildIconCont, false);
		}
		System.Random rand = new System.Random ();
		// Next's upper bound is exclusive, so this yields an id from 1 to Count inclusive; for
		// example, 4 level 1 rows give 1 to 4. The number is then passed to setData as an icon id.
		selectIndex = rand.Next (1, listIcon.Count + 1);
		img_icon.setData (selectIndex);
	}

	/// <summary>
	/// 工会图标修改时调用的函数
	/// </summary>
	private void updataICON(int index){
		selectIndex = index;
		if(img_icon != null){
			img_icon.setData(index);
		}
	}

	public void OnClickChangeIco(){

		// The current selection is passed as open data; the picker reads it back as an int.
		MainController.OpenUI("GuildChangeIcon",MainController.ContainerTop, selectIndex);
	}
	public void OnClickCreate(){
		ToJava();
	}
	

	public void OnClickClose(){
		Destroy(gameObject);
	}

	/// <summary>
	/// A filter word found anywhere inside the name counts as a match, and the scan stops at the
	/// first one.
	/// </summary>
	bool IsTextHasSensitiveKeyWord(string name){
		bool hasSensitiveKeyWord = false;
		for (int i = 0, count = filters.Count; i < count; i++) {
			if (name.IndexOf(filters[i].fname) != -1) {
				hasSensitiveKeyWord = true;
				break;
			}
		}
		return hasSensitiveKeyWord;
	}
	public void ToJava(){
		// The length is measured by Func.GetLength and must be between 3 and 20 inclusive.
		int nameLength = Func.GetLength(txtName.text);
		if(nameLength < 3 || nameLength > 20){
			DataPort.tip.ViewSys(Language.Get(23102,null,'#'));
			return ;
		}
		if(IsTextHasSensitiveKeyWord(txtName.text)){
			DataPort.tip.ViewSys(Language.Get(23103,null,'#'));
			return ;
		}
		
		// If funds are short, a dialog appears; confirming it closes CardAnimManager when one
		// exists and opens the Charge UI.
		if(!DataPort.BaseInit.Ample(DataPort.BaseInit.guildCreate)){
			DataPort.tip.ViewAnswerGo(Language.Get(8,null,'#'),Language.Get(4,null,'#'),() => {
				if(CardAnimManager.instance){
					CardAnimManager.instance.Close();
				}
				MainController.OpenUI("Charge");
			});
			return;
		}
		


		JsonData sendData = new JsonData();
		sendData["name"] = txtName.text;
		sendData["iconid"] = selectIndex;
		SocketController.api("Guild.createGuild",sendData,(JsonData _m)=>{
			// Success requires both the member record and the guild record in the reply.
			if(_m.Contains("user_guild_member") && _m.Contains("user_guild")){
				DataPort.tip.ViewSys(Language.Get(23104,null,'#'));
				Destroy(gameObject);
				if(Guild_List.instance){
					Guild_List.instance.OnClickClose();
				}
				MainController.OpenUI("GuildMain");
			}
		});
		
	}

	public static void Show(Transform _parent){			
		string viewName = "GuildCreate";
		GameObject tres = LoadManager.GetBundleAsset<GameObject>("town/ui",viewName);
		if(tres){
			GameObject go = Instantiate(tres);
			go.transform.SetParent(_parent, false);
		}else{
			AppLoad.LoadAsset("town/ui",viewName,()=>{
				tres = LoadManager.GetBundleAsset<GameObject>("town/ui",viewName);
				if (tres != null)
				{
					GameObject go = Instantiate(tres);
					go.transform.SetParent(_parent, false);
				}
			});
		}
		
		
		
	}
	/// <summary>
	/// Unsubscribing matters because the event lives on shared guild data that outlives this form.
	/// </summary>
	void OnDestroy(){
		DataPort.guild.onChangedIcon -= updataICON;
		instance = null;
	}
}
