/*
 * Manages the chest objects in the treasure area and the player's attempt to open one. UpdateChest
 * builds a pool of 60 chest copies once, keyed 1 to 60. Each chest change event then places and
 * refreshes the copy with the same id. ArriveChest checks the limits, then locks the box either at
 * once or after a progress bar. A confirmed lock leads to a battle or to an open request whose
 * awards are shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NavMeshExtension;
using System;
using LitJson;
using DORVILIO.Walk;
public class GulfTreasureChestContorller : MonoBehaviour {

	[SerializeField]
	private GulfTreasureChest gulfTreasureChest;
	[SerializeField]
	private GameObject roleTopProgress;
	[SerializeField]
	private UISliderController uisliderController;

	public MeshRenderer mer;
	private GulfTreasureChest curSelectChest;
	private Base_vip baseVip;
	private float needTime;
	private PersonModel personModel;
	private Dictionary<int, GulfTreasureChest> listChest = new Dictionary<int, GulfTreasureChest>();

	private int chestNum = 60;
	/// <summary>
	/// Stays true until the pool exists. Change events and HideAllChest do nothing before then, and
	/// UpdateChest does nothing after.
	/// </summary>
	private bool isFirst = true;
	public static GulfTreasureChestContorller instance = null;

	void Awake(){
		instance = this;
		roleTopProgress.SetActive(false);
		RefreshChest ();
		DataPort.chest.onValueChanged += OnValueChanged;
	}

	public void RefreshChest(){
		
	}

	public void HideAllChest(){
		if(isFirst){ 
			return;
		}
		for(int i = 0;i<chestNum;i++){
			int _key = i + 1;
			listChest[_key].gameObject.SetActive(false);
		}
	}
	public void UpdateChest(){
		if(!isFirst){
			return;
		}
		int count = listChest.Count;
		List<User_chest_common> results = DataPort.chest.queueNotSort;
		listChest = new Dictionary<int, GulfTreasureChest>();
		count = results.Count;
		int n1 = chestNum;
		int n2 = 0;
		for (int i = 0; i < n1; i++) {
			n2 = i + 1;
			listChest.Add(n2,Instantiate(gulfTreasureChest));
			listChest[n2].transform.SetParent(transform);
		}
		isFirst = false;

		for (int i = 0; i < count; i++) {
			OnValueChanged(results[i]);
		}
	}

	void OnValueChanged(User_chest_common obj)
	{
		if(isFirst){
			return;
		}
		// Ids outside 1 to 60 are ignored. The chest is activated before its data is assigned, so
		// the setter's status check has the final say and hides a chest whose status is 2.
		if(listChest.ContainsKey(obj.id)){
			listChest[obj.id].gameObject.SetActive(true);
			listChest[obj.id].transform.position = obj.zone;
			listChest[obj.id].UserChestCommon = obj;
		}
	}

	public void ArriveChest(GulfTreasureChest _curSelectChest,Vector3 _v3,PersonModel _personModel){
		if(DataPort.func.CheckRefreshTime("GulfTreasure")){
			DataPort.tip.ViewSys(Language.Get(23058,null,'#'),false);
			return;
		}
		if(DataPort.chest.userChest != null && DataPort.chest.userChest.num >= 50){
			DataPort.tip.ViewSys(Language.Get(28010,null,'#'),false);
			return;
		}
		// The checks run in order: the refresh window, the 50-open limit, then a chest already
		// being fought (status 1).
		if(_curSelectChest.UserChestCommon.status == 1){
			DataPort.tip.ViewSys(Language.Get(28011,null,'#'),false);
			return;
		}
		curSelectChest = _curSelectChest;
		personModel = _personModel;
		// Resolved from the user's VIP level on the first attempt and reused afterwards.
		if(baseVip == null ){
			baseVip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
		}
		needTime = baseVip.chestTime;
		Vector3 v3 = new Vector3(_v3.x+1f,_v3.y,_v3.z);
		roleTopProgress.transform.position = _v3;
		// A chest time of zero locks the box immediately. Otherwise the coroutine is started by
		// name, so that CancelOpenChest can stop it by the same name.
		if(needTime == 0){
			lockBox();
		}else{
			StartCoroutine("ControllerSlier");
		}
	}

	private void lockBox(){
		JsonData query =  new JsonData();
		query["id"] = curSelectChest.UserChestCommon.id;
		SocketController.api("Chest.LockBox",query,lockBoxCb,true);
	}

	private void lockBoxCb(JsonData obj){
		Debug.Log("obj[ok]:"+obj["ok"]+","+(int.Parse(obj["ok"].ToString()) != 1));
		// The ok field is parsed as an int. Any value other than 1 shows the same message as a
		// chest already in a fight.
		if(int.Parse(obj["ok"].ToString()) != 1){
			DataPort.tip.ViewSys(Language.Get(28011,null,'#'),false);
			return;
		}
		OpenChest();
	}

	public void CancelOpenChest(){
		StopCoroutine("ControllerSlier");
		roleTopProgress.SetActive(false);

		if(personModel != null){
			personModel.SetTopProShowHide(true);
		}
	}

	IEnumerator ControllerSlier(){
		uisliderController.fillAmount = 0;
		personModel.SetTopProShowHide(false);
		roleTopProgress.SetActive(true);
		// Progress advances per frame, not per second. A needTime of 2 gives 60 steps of 1/60
		// each, which lasts two seconds only at 30 frames per second.
		float exeNum = needTime * 30;
		float curNum = 0;
		float fillAmount = 1f/exeNum;
		float curFillAmount = 0;
		while(curNum < exeNum){
			curNum++;
			curFillAmount += fillAmount;
			uisliderController.fillAmount = curFillAmount;
			yield return null;
		}
		// Set to exactly 1 to absorb rounding in the summed steps. The lock request is sent only
		// after the bar completes.
		uisliderController.fillAmount = 1;
		roleTopProgress.SetActive(false);

		if(personModel != null){
			personModel.SetTopProShowHide(true);
		}
		lockBox();
		yield return null;
	}

	private void OpenChest(){
		// A non-zero fightid starts a battle with that base_fight row; otherwise the server is
		// asked to open the box.
		if(curSelectChest.UserChestCommon.fightid != 0){
			FightStartBay fsb = new FightStartBay();
			fsb.defalutBgm = "Bgm3";
			fsb.chestID = curSelectChest.UserChestCommon.id;
			fsb.scene = "Scene_Fight_3";
			fsb.pauseTitle = fsb.name =  Language.Get(28012,null,'#');
			fsb.enemyFight = fsb.myFight;
			fsb.fightData = Singleton.Instance.DBH.SelectFirstDB<Base_fight>("base_fight","id="+curSelectChest.UserChestCommon.fightid,string.Empty);
			GameInfo.LoadBattleScene(fsb);
		}else{
			JsonData query =  new JsonData();
			query["id"] = curSelectChest.UserChestCommon.id;
			SocketController.api("Chest.OpenBox",query,OpenChestCb,true);
		}
	}

	private void OpenChestCb(JsonData obj){
		// Awards are shown only when the response carries addWards.
		if(((IDictionary)obj).Contains("addWards")){
			DataPort.tip.ViewAwardList(obj["addWards"].ToString(),null);
		}
	}

	/// <summary>
	/// Casts ten rays down from height 20 at random points inside the mesh bounds, inset by 1.
	/// Every hit on a collider named "walk" is collected as local coordinates with one decimal,
	/// joined by "|", for example "1.2,0.0,-3.4|...". A ray may add zero or several points, so the
	/// count varies.
	/// </summary>
	public string RandomChestPosition(){
		float x = 0;
		float y = 0;
		float z = 20;
		string results = string.Empty;
		int ik = 10;
		for(int i = 0;i<ik;i++){
			x = UnityEngine.Random.Range(mer.bounds.min.x+1,mer.bounds.max.x-1);
			y = UnityEngine.Random.Range(mer.bounds.min.z+1,mer.bounds.max.z-1);
			// Here z is the ray's start height and y holds the horizontal z coordinate.
			Vector3 _point = new Vector3(x,z,y);
			Ray _ray = new Ray(_point, Vector3.down);
			RaycastHit[] _all = Physics.RaycastAll(_ray);
			if(_all.Length > 0){
				for(int i2 = 0,j=_all.Length;i2<j;i2++){
					if(_all[i2].collider.name.Equals("walk")){
						_point = this.transform.InverseTransformPoint(_all[i2].point);
						if(results == string.Empty){
							results = _point.x.ToString("f1") + "," + _point.y.ToString("f1") + "," + _point.z.ToString("f1");
						}else{
							results = results + "|" + _point.x.ToString("f1") + "," + _point.y.ToString("f1") + "," + _point.z.ToString("f1");
						}
					}
				}
			}
		}
		return results;
	}

	void OnDestroy(){
		DataPort.chest.onValueChanged -= OnValueChanged;
		instance = null;
	}

}
