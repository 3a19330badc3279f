/*
 * Drives the treasure-area screen: two countdowns, the remaining-open count, a player visibility
 * toggle and the big-chest purchase. Awake publishes the static instance, starts a once-per-second
 * timer, restores the visibility choice from PlayerPrefs, fills the open count and subscribes to
 * chest changes. OnDestroy removes the timer and subscription and clears the chest data. A name
 * left in tipR3Name before the screen loads is shown once as a tip and then cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class GulfTreasure : MonoBehaviour
{
	public static GulfTreasure instance;

	[SerializeField]
	private Text timeText;

	[SerializeField]
	private Text txtBuyChestTime;

	[SerializeField]
	private GameObject ShowHidePlayerObj;

	[SerializeField]
	private GameObject vipObj;

	[SerializeField]
	private Text vipText;

	[SerializeField]
	private Text openChestNumText;

	[SerializeField]
	private RectTransform vipRectTranform;

	[SerializeField]
	private RectTransform openRectTranform;

	[SerializeField]
	private GameObject effChest;

	[SerializeField]
	private GameObject chestTime;

	[SerializeField]
	private GameObject TipBuyChest;

	[SerializeField]
	private Text txtTipNeedSpar;

	private int progressTime;
	private bool isShowHidePlayer;
	private Base_vip baseVip;
	private bool isShowTip = false;

	private string tipName = string.Empty;
	/// <summary>
	/// Read and reset in Awake, so a value set here affects only the next start of this screen.
	/// </summary>
	public static string tipR3Name = string.Empty;
	void Awake()
	{
		Debug.Log("init GulfTreasure");
		instance = this;
		InvokeRepeating("refreshShowtime",0,1);
		MainController.instance.BtnBackCityShowHide(true);

		vipText.text = (DataPort.user.data.vip <= 0 ? Language.Get(28004,null,'#') : string.Empty);

		string _showHide = "0";
		// Only a stored "1" turns hiding on; a missing key or any other value leaves it off. The
		// role creator receives the inverse flag.
		_showHide = PlayerPrefs.GetString("GulfShowHide");
		isShowHidePlayer = _showHide == "1";
		ShowHidePlayerObj.SetActive(isShowHidePlayer);
		if(DORVILIO.Walk.LocalRoleCreater.singleton != null){
			DORVILIO.Walk.LocalRoleCreater.singleton.SetShowHidePlayer(!isShowHidePlayer);
		}

		OnValueChanged(null);
		DataPort.chest.onValueChangedUserChest += OnValueChanged;

		if(tipR3Name != string.Empty){
			ShowTipGoto(tipR3Name);
			tipName = tipR3Name;
			tipR3Name = string.Empty;
			isShowTip = true;
		}
		txtTipNeedSpar.text = DataPort.BaseInit.rainCost.ToString();

		// The first VIP level that can open the gold box. OnClickBigChest compares the user's VIP
		// against its lv.
		baseVip = DataPort.vip.ListBase.Find(d=>d.goldBoxOpen > 0);
	}

	public void OnClickRank(){
		UIViewSwitcher.LoadToState(MainController.ContainerMiddle.transform,"GulfTreasureRank");
	}

	private void refreshShowtime(){
		// Each countdown updates only while its end time has not passed. For example, chestET 1000
		// with server time 940 shows 60 seconds formatted as xx:xx:xx. The tip flag is cleared
		// only on the exact second the chest timer reaches its end.
		if(DataPort.chest.chestET >= Singleton.Instance.curServerTime){
				progressTime = DataPort.chest.chestET - Singleton.Instance.curServerTime;
				timeText.text = "<color=#fff7c4>" + Language.Get(28005,null,'#') + "</color>\n" +
					Func.dateFormat("xx:xx:xx",progressTime) ;
			if(DataPort.chest.chestET == Singleton.Instance.curServerTime){
				isShowTip = false;
			}
		}
		if(DataPort.chest.buyChestET >= Singleton.Instance.curServerTime){
			progressTime = DataPort.chest.buyChestET - Singleton.Instance.curServerTime;
			txtBuyChestTime.text = Func.dateFormat("xx:xx:xx",progressTime);
			// When the purchase timer reaches zero its text is blanked.
			if(progressTime <= 0){
				txtBuyChestTime.text = string.Empty;
			}
		}
	}

	private void ShowTipGoto(string _name){
		TipGotoData tipData = new TipGotoData();
		tipData.info = "<color=#FFF36EFF>" + _name + "</color>"+ Language.Get(28006,null,'#');
		tipData.isShowBtn = false;
		// The tip stays open until the chest timer ends.
		tipData.closeTime = DataPort.chest.chestET - Singleton.Instance.curServerTime;
		DataPort.tip.ViewGoto(tipData);
	}

	public void OnClickShowHidePlayer(){
		isShowHidePlayer = !isShowHidePlayer;
		ShowHidePlayerObj.SetActive(isShowHidePlayer);
		if(DORVILIO.Walk.LocalRoleCreater.singleton != null){
			DORVILIO.Walk.LocalRoleCreater.singleton.SetShowHidePlayer(!isShowHidePlayer);
		}
		if(isShowHidePlayer){
			PlayerPrefs.SetString("GulfShowHide","1");
		}else{
			PlayerPrefs.SetString("GulfShowHide","0");
		}
	}

	public void OnClickFormation(){
		ForamtionData fd = new ForamtionData();
		fd.curFormationType = FormationType.NORMAL;
		fd.bgFight = LoadManager.GetBundleAsset<Sprite>("town/ui","4_1");
		UIViewSwitcher.LoadToState(MainController.ContainerTop.transform,"Formation",ViewState.Show,fd);
	}	

	public void ShowChestTime(){
		isShowTip = true;
		// Switching the object off and on again re-triggers its OnEnable, so the display restarts
		// even when it is already shown.
		chestTime.gameObject.SetActive(false);
		chestTime.gameObject.SetActive(true);
	}

	public void ShowEffChest(){
		effChest.gameObject.SetActive(false);
		effChest.gameObject.SetActive(true);
	}

	public void HideChestAllEff(){
		chestTime.gameObject.SetActive(false);
		effChest.gameObject.SetActive(false);
	}
	public bool IsCheckShowTipGoto(){
		return isShowTip;
	}
	public void OnClickUI()
	{
		MainController.loadMainScene(string.Empty);
	}
	public void OnClickExplain(){
		DataPort.tip.ViewExplain(5);
	}

	public void OnClickChat(){
		MainController.OpenUI("Chat",null,null,false);
	}

	public void OnClickBigChest(){
		// The purchase is refused while the previous purchase timer still runs or the user's VIP
		// is below the required level. Only after both checks pass does the confirm panel open.
		if(DataPort.chest.buyChestET >= Singleton.Instance.curServerTime){
			DataPort.tip.ViewSys(Language.Get(28007,null,'#'),false);
			return;
		}
		if(DataPort.user.data.vip < baseVip.lv){
			DataPort.tip.ViewSys(Language.Get(28008,new string[]{baseVip.lv.ToString()},'#'),false);
			return;
		}
		TipBuyChest.SetActive(true);
	}

	public void OnClickBuyBigChest(){
		// Sends an empty request. The response is not inspected; it only closes the confirm panel.
		JsonData query5 =  new JsonData();
		SocketController.api("Chest.Rain",query5,delegate(JsonData d) {
			OnClickCloseTip();
			return;
		},true);
	}

	public void OnClickCloseTip(){
		TipBuyChest.SetActive(false);
	}

	void OnDestroy ()
	{
		instance = null;
		CancelInvoke ();

		// Removes the handler added in Awake before the shared chest data is cleared.
		DataPort.chest.onValueChangedUserChest -= OnValueChanged;
		DataPort.chest.ClearData();
	}

	void OnValueChanged(User_chest obj)
	{
		// Shows the opens left out of 50. This is 50 with no chest record, otherwise 50 minus the
		// used count; for example, 12 used shows 38.
		openChestNumText.text = Language.Get(28009,null,'#') + (DataPort.chest.userChest == null ? 50 : 50 - DataPort.chest.userChest.num);
		// With no VIP hint text, the open count moves up to the VIP row's vertical position.
		if(vipText.text.Equals(string.Empty)){
			openRectTranform.SetAnchorPositionY(vipRectTranform.anchoredPosition.y);
		}
	}
}
