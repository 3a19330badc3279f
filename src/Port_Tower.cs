/*
 * Keeps two id-keyed lists, one of User_copyActTower layer records and one of User_tower records,
 * filled from JSON that can be a single object or an array. getCurrLayer picks the highest-layer
 * record, and Fight uses it to send a Tower.StartFight request built from the team in a
 * TowerVoManage. FightCB then builds a FightStartTower from the same team and that layer's
 * base_fight row, and loads or restarts the battle scene.
 */
using System;
using System.Collections;
using LitJson;
using TowerUI;

public class Port_Tower : IPort
{
  	public Action<User_copyActTower> OnValueChange;
	public Action<User_tower> OnValueChangeTower;

	System.Collections.Generic.List<User_copyActTower> queue = new System.Collections.Generic.List<User_copyActTower>();
	System.Collections.Generic.List<User_tower> queueTower = new System.Collections.Generic.List<User_tower>();

	public Port_Tower()
	{
		
	}


	public void Load(JsonData jsonData)
	{
		if(jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++) 
			{
				AddUser(jsonData[i]);
			}
		}
		else
		{
			AddUser(jsonData);
		}
	}
	                                       
	void AddUser(JsonData jsonData)
	{
		// Linear search by id; setting i to max stops at the first match, which is updated in
		// place, while an unmatched id is appended.
		bool diff = false;
		int id = (int)jsonData["id"];
		for (int i = 0, max = queue.Count; i < max; i++) 
		{
			if (queue[i].id == id)
			{
				diff = true;
				User_copyActTower addUser = queue[i];
				addUser.setData(jsonData);
				i = max;
			}
		}

		if (diff == false) {
			queue.Add (new User_copyActTower(jsonData));
		}
	}

	public User_copyActTower getCurrLayer()
	{
		int maxNum = 0;
		int selectIndex = 0;
		if (queue.Count == 0)
			return null;
		
		// The scan runs from the end with a strict greater-than, so ties keep the highest index,
		// and if every layer is 0 or less index 0 is returned. Example: layers [3,5,5] select
		// index 2.
		for (int i = queue.Count - 1; i >= 0; i --) 
		{
			if (queue [i].layer > maxNum) {
				maxNum = queue [i].layer;
				selectIndex = i;
			}
		}
		
		return queue [selectIndex];
	}
	
	public System.Collections.Generic.List<User_copyActTower> GetAll()
	{
		// This is the live list, so callers' changes alter the stored records.
		return queue;
	}

	public User_copyActTower GetVoBuyLayer(int layer)
	{
		// Returns the first record in list order whose layer is above the argument, not the
		// closest one. Example: layers [7,4] with layer 3 give 7.
		for (int i = 0; i < queue.Count; i ++) {
			if (queue [i].layer > layer) {
				return queue [i];
			}
		}
		return null;
	}

	public void Destroy()
	{

	}

	/// <summary>
	/// 载入塔数据
	/// </summary>
	/// <param name="jsonData">Json data.</param>
	public void LoadTower(JsonData jsonData)
	{
		if(jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++) 
			{
				AddUserTower(jsonData[i]);
			}
		}
		else
		{
			AddUserTower(jsonData);
		}
	}
	
	void AddUserTower(JsonData jsonData)
	{
		bool diff = false;

		// A one-key object holding only isPass has no id, so it updates the first tower record;
		// with an empty list it falls through to the id path.
		if (jsonData.Count == 1 && ((IDictionary)jsonData).Contains("isPass") && queueTower.Count > 0) {
			queueTower[0].setData(jsonData);
			return;
		}

		int id = (int)jsonData["id"];
		for (int i = 0, max = queueTower.Count; i < max; i++) 
		{
			if (queueTower[i].id == id)
			{
				diff = true;
				User_tower addUser = queueTower[i];
				addUser.setData(jsonData);
				i = max;
			}
		}

		if (diff == false) {
			queueTower.Add (new User_tower(jsonData));
		}
	}

	public User_tower GetMainTower()
	{
		if (queueTower.Count == 0)
			return null;
		
		for (int i = 0; i < queueTower.Count; i ++) 
		{
			// The main tower is the record whose uid matches the current user's uid.
			if (queueTower[i].uid == DataPort.user.data.uid) {
				return queueTower[i];
			}
		}

		return null;
	}

	/// <summary>
	/// 检查是否可以发起战斗.
	/// </summary>
	/// <returns><c>true</c>, if fight is possible; <c>false</c> otherwise.</returns>
	/// <param name="voManage">Vo manage.</param>
	/// <param name="tip">If set to <c>true</c> tip.</param>
	public bool CanFight(TowerVoManage voManage = null, bool tip = true)
	{
		// With no manager passed in, any existing instance has remove called on it and a fresh
		// TowerVoManage is built from scratch.
		if (voManage == null) {
			if (TowerVoManage.instance != null) {
				TowerVoManage.instance.remove();
			}
			voManage = new TowerVoManage();
		}
		System.Collections.Generic.List<TowerUI.TowerPetVO> positionList = voManage.GetListPetPositionVO();
		// Fewer than three positioned pets blocks the fight, and a system tip is shown when tip is
		// true.
		if (positionList.Count < 3) {
			if (tip) {
				DataPort.tip.ViewSys (Language.Get (27044),false);
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// 战斗.
	/// </summary>
	public void Fight(TowerVoManage voManage = null)
	{
		if (voManage == null) {
			if (TowerVoManage.instance != null) {
				TowerVoManage.instance.remove();
			}
			voManage = new TowerVoManage();
		}
		JsonData jd = new JsonData();
		User_copyActTower userTowerData = DataPort.tower.getCurrLayer ();
		int myFight = 0;
		System.Collections.Generic.List<TowerUI.TowerPetVO> positionList = voManage.GetListPetPositionVO();
		for (int i = 0; i < positionList.Count; i++) {
			myFight += positionList[i].pvo.FightPower;
		}
		// fight is the summed FightPower of all positioned pets. Each pet with a nonzero
		// positionTower is keyed by that number. Example: pid 15 at position 2 adds "2": {"pid":
		// 15}.
		jd["towerid"] = userTowerData.towerid;
		jd["fight"] = myFight;
		TowerRideVO rideFormat = voManage.GetRideFormat();
		if (rideFormat != null) {
			jd["rideid"] = rideFormat.pvo.rid;
		}
		for (int i = 0; i < positionList.Count; i++) {
			if (positionList[i].positionTower!=0) {
				JsonData jdPetItem = new JsonData();
				jdPetItem["pid"] = positionList[i].pvo.pid;
				jd[positionList[i].positionTower.ToString()] = jdPetItem;
			}
		}
		SocketController.api ("Tower.StartFight", jd, FightCB, true);
	}

	/// <summary>
	/// 战斗返回.
	/// </summary>
	/// <param name="obj">Object.</param>
	void FightCB(JsonData obj)
	{
		// Unlike Fight and CanFight, an existing instance is reused here, so the team that was
		// sent is the one shown.
		TowerVoManage manage;
		if (TowerVoManage.instance == null)
			manage = new TowerVoManage ();
		else
			manage = TowerVoManage.instance;

		User_copyActTower userTowerData = DataPort.tower.getCurrLayer ();
		System.Collections.Generic.List<TowerPetVO> positionList = manage.GetListPetPositionVO();
		System.Collections.Generic.List<User_pet> petList = new System.Collections.Generic.List<User_pet> ();
		for (int i = 0; i < positionList.Count; i++) {
			// Starting HP is blood as a fraction of 100. Example: blood 80 gives 0.8.
			positionList[i].pvo.hpPStart = positionList[i].pvo.blood / 100f;
			petList.Add(positionList[i].pvo);
		}

		TowerRideVO rideFormat = manage.GetRideFormat ();

		Base_fight bf = Singleton.Instance.DBH.SelectFirstDB<Base_fight> ("base_fight", "id=" + userTowerData.baseData.fightID, string.Empty);
		string fightPro = null;
		// fightPro comes from the response's user_copyActivity_tower entry when present, and is
		// otherwise empty.
		if (((IDictionary)obj).Contains("user_copyActivity_tower")) {
			fightPro = obj["user_copyActivity_tower"]["fightPro"].ToString();
		} else {
			fightPro = string.Empty;
		}
		XorInt powerTeam = 0;
		System.Collections.Generic.List<TowerPetVO> posList = manage.GetListPetPositionVO ();
		for (int i = 0; i < posList.Count; i++) {
			powerTeam = (int)powerTeam + posList[i].pvo.FightPower;
		}
		FightStartTower vo = new FightStartTower (petList,fightPro,rideFormat == null ? 0 : rideFormat.pvo.rid);
		vo.enemyFight = userTowerData.baseData.fightAdvice;
		vo.fightData = bf;
		vo.towerid = userTowerData.towerid;
		vo.myFight = (int)powerTeam;
		vo.name = Language.Get(27026, new string[] { userTowerData.layer.ToString() });

		// The battle scene is loaded on the first fight and restarted through ReFight when one is
		// already loaded.
		if (!GameInfo.isLoadFight)
			GameInfo.LoadBattleScene (vo);
		else
			GameInfo.ReFight (vo);
	}
}
