/*
 * Keeps the player's artifacts keyed by aid, lazily loads the artifact base tables from the
 * database, and turns both into stat bonuses. Load merges JSON records into queue and
 * queueNotSort, resets the disk and upgrade caches, and raises onValueChanged. AddUserPet also
 * clears the selfPro total cache. Every property calculator returns a two-element array: index 0
 * is the role part and index 1 is the pet or hero part. Red-dot checks walk queueNotSort and test
 * each aid. Wish logs live in both a list and a dictionary, and collected entries are pruned after
 * each log load.
 */
using System.Collections.Generic;
using LitJson;
using System;

/// <summary>
/// 神器模型
/// </summary>
public class Port_Artifact
{
	/// <summary>
	/// Filled by LoadAddup. It must be loaded before GetArtifactSpecNum reads its counters.
	/// </summary>
	public User_mission_addup userMissionAddup;

	/// <summary>
	/// Within this class only Load raises this event, once per call after all records are merged.
	/// </summary>
	public event System.Action onValueChanged;
	
	/// <summary>
	/// Holds the same User_artifact instances as queue, in arrival order. Both are filled together
	/// in AddUserPet, so an in-place SetData update shows in both.
	/// </summary>
	public List<User_artifact> queueNotSort = new List<User_artifact>();
	public Dictionary<int, User_artifact> queue = new Dictionary<int, User_artifact> ();


	private List<Base_artifact_spec> listBaseSpec;
	private List<Base_artifact_soul> listBaseSoul;
	/// <summary>
	/// Cached player total from GetArtifactPropertyAll; cleared when an existing artifact is
	/// updated or a new one is added.
	/// </summary>
	private Property[] selfPro;

	/// <summary>
	/// Drops all subscribers when the object is finalized.
	/// </summary>
	~Port_Artifact()
	{
		onValueChanged = null;
	}

	/// <summary>
	///基础神器
	/// </summary>
	/// <value>The list base spec.</value>
	/// 
	public List<Base_artifact_spec>  ListBaseSpec{
		get{
			if(listBaseSpec == null){
				// Loaded once and then reused, so the table is read only on first access for the
				// life of this object.
				listBaseSpec = Singleton.Instance.DBH.SelectDB<Base_artifact_spec>("base_artifact_spec","1",string.Empty);
			}
			return listBaseSpec;
			
		}

	}

	/// <summary>
	/// 基础神器弹出框数据
	/// </summary>
	/// <returns>The first base.</returns>
	/// <param name="id">Identifier.</param>
	public Base_artifact_spec SelectFirstBase (int id){
		
		// Returns null when no row has this id.
		return ListBaseSpec.Find(p=>p.id == id);
		
	}
	
	/// <summary>
	///基础的神器灵魂数据
	/// </summary>
	/// <value>The list base soul.</value>
	public List<Base_artifact_soul> ListBaseSoul{
		get{
			if(listBaseSoul == null){
				listBaseSoul = Singleton.Instance.DBH.SelectDB<Base_artifact_soul>("base_artifact_soul","1",string.Empty);
			}
			return listBaseSoul;
			
		}
		
	}

	// 数据初始化
	private Property[] caheUserDiskProperty;
	/// <summary>
	/// These hold the player's upgrade and disk totals. Each flag records whether its cache is
	/// already filled, and Load resets both.
	/// </summary>
	private Property[] caheUserUpgradeProperty;
	private bool isPlayerCountPropDisk = false;
	private bool isPlayerCountPropUpgrade = false;

	/// <summary>
	/// 基础的神器灵魂数据
	/// </summary>
	/// <value>The list base soul.</value>
	public Base_artifact_soul SelectFirstBaseSoul(int aid,int lv){
		
		// Returns the first row matching both aid and lv, or null.
		return ListBaseSoul.Find(p=>p.aid == aid && p.lv == lv);
		
	}

	/// <summary>
	/// 基础的神器灵魂数据
	/// </summary>
	/// <value>The list base soul.</value>
	public Base_artifact_soul SelectFirstBaseSoulSp(int aid,float sp){
		
		// Takes the first row in table order whose sp is strictly greater. With rows ordered sp
		// 1.0, 1.2, 1.5 and sp = 1.1, the 1.2 row is returned.
		return ListBaseSoul.Find(p=>p.aid == aid && p.sp > sp );
		
	}
	
	/// <summary>
	/// 查找该神器的全部灵魂数据
	/// </summary>
	/// <returns>The base soul.</returns>
	/// <param name="aid">Aid.</param>
	public List<Base_artifact_soul> SelectBaseSouls(int aid){

		// Rows keep table order. GetArtifactPropertySoul treats each row's position in this list
		// as its soul level.
		return ListBaseSoul.FindAll(p=>p.aid == aid);

	}

	public void Load(JsonData jsonData)
	{
		// Accepts either an array of artifact records or a single record.
		if(jsonData.IsArray)
		{
			for(int i = 0; i < jsonData.Count; ++i)
			{
				AddUserPet(jsonData[i]);
			}
		}
		else
		{
			AddUserPet(jsonData);
		}
		// Clearing the flags and arrays makes the next player call to GetUserDiskProperty or
		// GetUserDiskUpgradeProperty recompute from the new data.
		isPlayerCountPropDisk = false;
		isPlayerCountPropUpgrade = false;
		caheUserDiskProperty = null;
		caheUserUpgradeProperty = null;
		if(onValueChanged != null)
		{
			onValueChanged();
		}
	}


	
	/// <summary>
	/// 1.加入用户神器数据
	/// </summary>
	/// <param name="jsonData">Json data.</param>
	private void AddUserPet(JsonData jsonData)
	{
		// An existing aid is updated in place rather than replaced, so the instance in
		// queueNotSort and any held references see the new values.
		int id = (int)jsonData["aid"];
		if (queue.ContainsKey (id)) {
			
			User_artifact artifact = queue [id];
			artifact.SetData (jsonData);
			// Any artifact change invalidates the cached player total from GetArtifactPropertyAll.
			selfPro = null;
		} else {
			User_artifact baseCharge = new User_artifact (jsonData);
			queue.Add (id, baseCharge);
			queueNotSort.Add (baseCharge);
			selfPro = null;
		}
	}

	/// <summary>
	/// 2.加载用户神器统计数据
	/// </summary>
	/// <param name="jsonData">Json data.</param>
	public void LoadAddup(LitJson.JsonData jsonData){
		
		// The first call creates the record, and later calls update the same instance.
		if(userMissionAddup == null){
			userMissionAddup = new User_mission_addup(jsonData);
		}else{
			userMissionAddup.SetData(jsonData);
		}
		
	}

	/// <summary>
	/// 3.统计用户的神器灵魂总数
	/// </summary>
	/// <returns>The activity number.</returns>
	/// <param name="aid">Aid.</param>
	public int  GetActivityNum(int aid){

		// An unknown aid counts as 0 active slots.
		if(!queue.ContainsKey (aid)){
			return 0;
		}

		int num = 0;

		int aLen = queue[aid].spec.Length;

		// At lv 2 or above every spec slot counts as active, so the length is returned without
		// parsing.
		if(queue[aid].lv >= 2 ){
			return  aLen;
		}
					
	   for (int i = 0; i < aLen; i++) {

			// Below lv 2 only entries equal to 2 count. For example, spec {"2","1","2"} gives 2.
			// int.Parse throws FormatException on a non-numeric entry.
			if(int.Parse(queue[aid].spec[i]) == 2){
				num ++;
			}

		}

		return num;

	}

	/// <summary>
	/// Uses the same counting as the aid overload but takes the instance directly. It does no queue
	/// lookup and needs a non-null argument.
	/// </summary>
	public int  GetActivityNum( User_artifact  _userArtifact ){
		
		int num = 0;
		int aLen = _userArtifact.spec.Length;
		
		
		if(_userArtifact.lv >= 2 ){
			return  aLen;
		}
		for (int i = 0; i < aLen; i++) {
			
			if(int.Parse(_userArtifact.spec[i]) == 2){
				
				num ++;
			}
		}
	return num;
		
	}

	/// <summary>
	/// 4.获取神器数据
	/// </summary>
	/// <returns>The user aritfact.</returns>
	/// <param name="aid">Aid.</param>
	public User_artifact  GetUserAritfact(int aid){
		
		// The dictionary indexer throws KeyNotFoundException for an unknown aid, unlike
		// GetActivityNum, which returns 0.
		return queue[aid];
		
	}


	/// <summary>
	/// 5.神器的相关效果统计
	/// </summary>
	/// <returns>The artifact property.</returns>
	/// <param name="_userArtifact">User artifact.</param>
	public Property[] GetArtifactProperty(User_artifact _userArtifact)
	{
		Property selfPro = new Property();
		Property petPro = new Property();
		Property tempPro;
		// tempSpec holds base spec ids split from the comma list. Position i pairs with the user's
		// spec[i] state, so the user spec needs at least as many entries.
		string[] tempSpec = _userArtifact.BaseArtifact.spec.ToArray(',',true, true);

		//性格自身根据条件判断索要增加的自身属性
		for(int i = 0 ; i < tempSpec.Length; i++){

			// A slot contributes when the artifact is lv 2 or higher, or when its own state is 2.
			if((int.Parse(_userArtifact.spec[i]) == 2 
			    && _userArtifact.lv < 2 )
			   ||  _userArtifact.lv >= 2 ) {

				// The spec row found for this id must exist, because its fields are read directly.
				Base_artifact_spec tempBas = SelectFirstBase(int.Parse(tempSpec[i]));
				
				// Null or empty JSON strings add nothing.
				if (tempBas.spec_role != null && !tempBas.spec_role.Equals (string.Empty)) {
					tempPro = new Property ();
					tempPro.InitValueFromJson (tempBas.spec_role, string.Empty, false, false);
					
					selfPro += tempPro;
				}
				
				if (tempBas.spec_pet != null && !tempBas.spec_pet.Equals (string.Empty)) {
					tempPro = new Property ();
					tempPro.InitValueFromJson (tempBas.spec_pet, string.Empty, false, false);
					petPro += tempPro;
				}
			}


		}


		// The active-slot count picks a bonus tier from ListAward, whose pairs are [threshold,
		// percent]. The [2],[3] pair is tested first and wins when both thresholds are met. For
		// example, with ListAward {4,10,8,25}: 8 active gives 1.25, 5 active gives 1.10, and 3
		// active gives 1.
		int tempNum = GetActivityNum(_userArtifact);
		

		float tempNumFlo = 1f;

		if(tempNum >= _userArtifact.BaseArtifact.ListAward[2] ){
			tempNumFlo +=  _userArtifact.BaseArtifact.ListAward[3] / 100f; 

		}else if(tempNum >= _userArtifact.BaseArtifact.ListAward[0] ){
			tempNumFlo +=  _userArtifact.BaseArtifact.ListAward[1] / 100f; 
		}
		
		 // Both role and pet sums are scaled by the same tier multiplier.
		 selfPro *=  tempNumFlo  ;
		 petPro *=  tempNumFlo ;
			
		
		Property[] test = {selfPro,petPro};
		return test;
	}

	/// <summary>
	/// 6.魂珠的相关效果统计
	/// </summary>
	/// <returns>The artifact property.</returns>
	/// <param name="_userArtifact">User artifact.</param>
	public Property[] GetArtifactPropertySoul(int aid, int slv)
	{
		Property selfPro = new Property();
		Property petPro = new Property();
		Property tempPro;

		// All soul rows for this artifact, in table order.
		List<Base_artifact_soul> BaseSoulList = SelectBaseSouls (aid);

		// This row's sp is the final multiplier, so a row must exist for (aid, slv).
		Base_artifact_soul single = SelectFirstBaseSoul(aid,slv);
		
		
		
		//性格自身根据条件判断索要增加的自身属性
		for(int i = 0 ; i <  BaseSoulList.Count; i++){

			

			// Rows are compared by list position, not by their lv field. slv 2 sums the first
			// three rows, which relies on rows for an aid being stored in level order.
			if(slv >= i  ) {

				if (BaseSoulList[i].property_role != null && !BaseSoulList[i].property_role.Equals (string.Empty)) {
					tempPro = new Property ();
					tempPro.InitValueFromJson (BaseSoulList[i].property_role, string.Empty, false, false);
					
					selfPro += tempPro;
				}
				
				if (BaseSoulList[i].property_pet != null && !BaseSoulList[i].property_pet.Equals (string.Empty)) {
					tempPro = new Property ();
					tempPro.InitValueFromJson (BaseSoulList[i].property_pet, string.Empty, false, false);
					petPro += tempPro;
				}
			}

			
		}



		// The cumulative sum is scaled by sp of the current level's row only.
		selfPro *=    single.sp  ;
		petPro *=     single.sp ;	
		
		Property[] test = {selfPro,petPro};
		return test;
	}



	/// <summary>
	/// 7.神器和神器灵魂的累计总属性
	/// </summary>
	/// <returns>The artifact property all.</returns>
	/// <param name="_userArtifact">User artifact.</param>
	public Property[] GetArtifactPropertyAll(List<User_artifact > listUserArtifact , bool IsPlayer){

		// The cache is used only for player calls, and on a hit the passed list is not consulted.
		// Non-player calls always recompute.
		if (this.selfPro != null && IsPlayer) {
			return  this.selfPro;
		}

		Property selfPro = new Property();
		Property petPro = new Property();
		
		for(int i = 0 ; i < listUserArtifact.Count ; i++){
			
			// Per-artifact spec and soul bonuses are fetched through the DataPort.artifact
			// instance.
			Property[] tempself = DataPort.artifact.GetArtifactProperty(listUserArtifact[i]);
			Property[] tempsoul = DataPort.artifact.GetArtifactPropertySoul(listUserArtifact[i].aid,listUserArtifact[i].slv);
			// Artifact and soul contributions are summed per side: role into selfPro, pet into
			// petPro.
			selfPro+= tempself[0] + tempsoul[0] ;
			petPro+= tempself[1] + tempsoul[1] ;
		}

		
		 Property[] zongPro = { selfPro, petPro };

		// Only the player result is stored. AddUserPet clears it when any artifact record arrives.
		if (IsPlayer) {
			this.selfPro = zongPro;
		}

		return zongPro;

	}
	

	/// <summary>
	/// 三个是否方法
	/// </summary>
	/// <returns><c>true</c> if this instance is check artifact activity; otherwise, <c>false</c>.</returns>
	public bool IsCheckArtifactActivity(){
		
		// Returns true as soon as any owned artifact passes IsCheckCurArtifactActivity.
		int len = queueNotSort.Count;
		
		for (int i = 0; i < len; i++) {
			
			if (IsCheckCurArtifactActivity (queueNotSort [i].aid)) {
				
				return true;
			}
		}
		
		return false;
		
	}

	/// <summary>
	/// Returns false for an unknown aid or lv 2 or higher. Otherwise it returns true on the first
	/// spec entry equal to 1, so {"2","1"} gives true and {"2","2"} gives false.
	/// </summary>
	public bool IsCheckCurArtifactActivity(int aid){
		
			if(!queue.ContainsKey (aid)  ){
				
				return false;
			}

			int aLen = queue[aid].spec.Length;
			
			if(queue[aid].lv >= 2 ){
				
				return  false;
			}
			
			
			for (int i = 0; i < aLen; i++) {
				
				if(int.Parse(queue[aid].spec[i]) == 1 ){
					
					
					return  true;
				}
				
			}
			
			return false;

	}


	public bool IsCheckArtifactEvo(){
		
		int len = queueNotSort.Count;
		
		for (int i = 0; i < len; i++) {
			
			if (IsCheckCurArtifactEvo(queueNotSort[i].aid)) {
				
				return true;
			}
		}
		
		return false;
		
	}
	
	public bool IsCheckCurArtifactEvo(int aid){
		return false;
	}

	/// <summary>
	///魂珠是否满100%
	/// </summary>
	/// <param name="_rate">Rate.</param>
	public bool IsCheckSoulMax(float _rate = 100){
				
		// Computes soul as a percentage of the current VIP row's soulMax. For example, soul 50
		// with soulMax 200 gives 25, so the default rate of 100 means full.
		Base_vip baseV = DataPort.vip.SelectFirstBase (DataPort.user.data.vip );
		float proset = ((float)DataPort.user.data.soul / (float)baseV.soulMax)*100;
		
		if( proset >= _rate ){
			return true;
		}

		return false;

	}


	/// <summary>
	/// 是否有保存的魂珠
	/// </summary>
	/// <returns><c>true</c> if this instance is check soul save; otherwise, <c>false</c>.</returns>
	public bool IsCheckSoulSave(){
		
		// Returns true when any saved souls remain.
		if(DataPort.user.data.saveSoul > 0 ){
			return true;
		}
		
		return false;
		
		
	}
	
	/// <summary>
	/// 判断是能够打开魂珠格子
	/// </summary>
	/// <returns><c>true</c> if this instance is soul activity; otherwise, <c>false</c>.</returns>
	/// <param name="aid">Aid.</param>
	public bool IsSoulActived(int  aid){

		// Requires at least 8 active slots. At lv 2 or above that means spec length is 8 or more.
		return DataPort.artifact.GetActivityNum (aid) >= 8;


	}

	/// <summary>
	/// 判断该神器魂珠是否达到最大等级
	/// </summary>
	/// <returns><c>true</c> if this instance is chect soul lv max the specified aid; otherwise, <c>false</c>.</returns>
	/// <param name="aid">Aid.</param>
	public bool IsChectSoulLvMax(int aid){

		// An unknown aid returns false.
		if(!queue.ContainsKey(aid)){
			return false;
		}
		User_artifact _ua = queue[aid];

		List<Base_artifact_soul> _baseartifact_soul = ListBaseSoul.FindAll (

			delegate (Base_artifact_soul d) {

				return d.aid == _ua.aid ;
				
			}

			);

		// Soul levels run from 0, so the top level is the row count minus 1. With 5 rows the max
		// is 4: slv 3 returns true and slv 4 returns false, meaning true while the soul can still
		// rise.
		int maxLv = _baseartifact_soul.Count - 1;

		return _ua.slv < maxLv;

	}

	#region 神器优化

	/// <summary>
	/// tipType 1 to 4 selects a counter from userMissionAddup. Any other value returns 0.
	/// </summary>
	public int GetArtifactSpecNum(int tipType) {
		int num = 0;
		switch (tipType) {
		case 1: // 怪物图鉴
			num = userMissionAddup.monster;
			break;
		case 2: // 女仆图鉴
			num = userMissionAddup.maid;
			break;
		case 3: // 骑乘图鉴
			num = userMissionAddup.ride;
			break;
		case 4: // 副本图鉴
			num = userMissionAddup.copy;
			break;
		}
		return num;
	}

	/// <summary>
	/// At lv 2 or higher the artifact counts as fully active. Below that, every spec entry must be
	/// exactly the string "2".
	/// </summary>
	public bool IsUserArtifactActivedAll(User_artifact ua) {
		if(ua.lv <= 1) {
			for (int i = 0; i < ua.spec.Length; i++) {
				if (ua.spec[i] != "2") {
					return false;
				}
			}
		}
		return true;
	}
	
	//11添加Data
	private List<Base_artifact_upgrade> _listBaseArtifactUpgrade;
	/// <summary>
	/// Lazily loaded tables, filled by the properties in the wish region.
	/// </summary>
	private List<Base_artifact_wish> _listBaseArtifactWish;
	private List<Base_artifact_wish_upgrade> _listbaseArtifactWishUpgrade;
	private List<Base_artifact_star_upgrade> _listBaseArtifactStarUpgrade;
	
	/// <summary>
	/// A null list returns fresh zero sums that are not cached. A player call returns the cached
	/// array and computes it only once until Load resets the flag. A non-player call builds a new
	/// array each time.
	/// </summary>
	public Property[] GetUserDiskUpgradeProperty(List<User_artifact> listArt, bool isPlayer) {
		if(listArt == null) return  new Property[2]{new Property(), new Property()};
		// 获得升级的
		Property[] p = null;
		if(isPlayer) p = caheUserUpgradeProperty;
		else p = new Property[2]{new Property(), new Property()};
		// p can only be null on the player path before the first computation, so this creates and
		// stores the player cache.
		if(p == null) {
			p = caheUserUpgradeProperty = new Property[2]{new Property(), new Property()};
		}
		if(isPlayer) {
			if(!isPlayerCountPropUpgrade) {
				// GetUpgradeProperty adds into p in place. Because p is the cached array, running
				// it again would double the totals, which the flag prevents.
				GetUpgradeProperty(listArt, ref p);
				isPlayerCountPropUpgrade = true;
			}
		} else {
			GetUpgradeProperty(listArt, ref p);
		}
		return p;
	}
	
	/// <summary>
	/// index -1 keeps every artifact. Otherwise only artifacts whose base id equals index + 1 are
	/// kept, so index 0 selects base id 1.
	/// </summary>
	private Property[] GetUpgradeProperty(List<User_artifact> listArt, ref Property[] p, int index = -1) {
		if(listArt == null) return  new Property[2]{new Property(), new Property()};
		List<User_artifact> listUserArt = listArt.FindAll(delegate (User_artifact d) {
			return d.BaseArtifact.id == index + 1 || index == -1;
		});
		// 获得升级的
		for(int i = 0; i < listUserArt.Count; i++) {
			User_artifact ua = listArt[i];
			
			// Only lv 2+ artifacts contribute. All upgrade rows at or below the current lv are
			// summed, so lv 3 adds every row for that aid with lv 1, 2 and 3.
			if(ua.lv >= 2) {// 有8个神器开启技能
				List<Base_artifact_upgrade> baseArtifactUpgrades = ListBaseArtifactUpgrade.FindAll(delegate (Base_artifact_upgrade d) {
					return d.aid == ua.aid && d.lv <= ua.lv;
				});
				for(int j = 0; j < baseArtifactUpgrades.Count; j++) {
					if(baseArtifactUpgrades[j].property_role != null) {
						Property proRole = new Property();
						proRole.InitValueFromJson (baseArtifactUpgrades[j].property_role, string.Empty, false, false);
						p[0] += proRole;
					}
					if(baseArtifactUpgrades[j].property_hero != null) {
						Property proHero = new Property();
						proHero.InitValueFromJson (baseArtifactUpgrades[j].property_hero, string.Empty, false, false);
						p[1] += proHero;
					}
				}
			}
		}
		return p;
	}
	
	/// <summary>
	/// Uses the same caching rules as GetUserDiskUpgradeProperty, but with the disk cache and flag.
	/// </summary>
	public Property[] GetUserDiskProperty(List<User_artifact> listArt, bool isPlayer) {
		if(listArt == null) return new Property[2]{new Property(), new Property()};
		Property[] p = null;
		if(isPlayer) p = caheUserDiskProperty;
		else p = new Property[2]{new Property(), new Property()};
		if(p == null) {
			p = caheUserDiskProperty = new Property[2]{new Property(), new Property()};
		}
		if(isPlayer) {
			if(!isPlayerCountPropDisk) {
				GetDiskProperty(listArt, ref p);
				isPlayerCountPropDisk = true;
			}
		} else {
			GetDiskProperty(listArt, ref p);
		}
		return p;
	}
	
	/// <summary>
	/// This overload never caches. Calling with only a list resolves here, since the other overload
	/// needs a bool.
	/// </summary>
	public Property[] GetUserDiskProperty(List<User_artifact> listArt, int index = -1) {
		if(listArt == null) return new Property[2]{new Property(), new Property()};
		Property[] p = new Property[2]{new Property(), new Property()};
		GetDiskProperty(listArt, ref p, index);
		return p;
	}
	
	private Property[] GetDiskProperty(List<User_artifact> listArt, ref Property[] p, int index = -1) {
		if(listArt == null) return  new Property[2]{new Property(), new Property()};
		
		List<User_artifact> listUserArt = listArt.FindAll(delegate (User_artifact d) {
			// Uses the same index rule as GetUpgradeProperty: -1 keeps all, n keeps base id n + 1.
			return index == -1 || index + 1 == d.BaseArtifact.id;
		});
		// 获得升级的
		for(int i = 0; i < listUserArt.Count; i++) {
			User_artifact ua = listUserArt[i];
			// Star rows apply only from lv 2.
			if(ua.lv < 2) continue;
			
			List<Base_artifact_star_upgrade> baseArtifactStarUpgrades = ListBaseArtifactStarUpgrade.FindAll(delegate (Base_artifact_star_upgrade d) {
				// A star row counts if it is at a lower lv, or at the same lv with sort up to the
				// current sort. For lv 3, sort 2, that means every lower-lv row plus lv 3 rows
				// with sort 1 and 2.
				if(d.aid == ua.aid) {
					if(d.lv > ua.lv) return false;
					else if(d.lv == ua.lv && d.sort <= ua.sort) return true;
					else if(d.lv < ua.lv) return true;
				}
				return false;
			});
			for(int j = 0; j < baseArtifactStarUpgrades.Count; j++) {
				// Within each row, the role value is added before the hero value.
				for(int k = 0; k < 2; k++) {
					if(k == 0 && baseArtifactStarUpgrades[j].property_role != null) {
						Property proRole = new Property();
						proRole.InitValueFromJson (baseArtifactStarUpgrades[j].property_role, string.Empty, false, false);
						p[0] += proRole;
					}
					if(k == 1 && baseArtifactStarUpgrades[j].property_hero != null) {
						Property proHero = new Property();
						proHero.InitValueFromJson (baseArtifactStarUpgrades[j].property_hero, string.Empty, false, false);
						p[1] += proHero;
					}
				}
			}
		}
		return p;
	}
	
	#region 神器许愿
	// 神器许愿
	public User_artifact_wish userWish;
	/// <summary>
	/// The wish record is created on first load and updated in place afterwards.
	/// </summary>
	public void LoadUserArtifactWish(JsonData jd) {
		if(userWish == null) {
			userWish = new User_artifact_wish();
		}
		userWish.SetData(jd);
	}
	
	/// <summary>
	/// The list and dictionary share the same log instances, with at most one log per aid in the
	/// dictionary.
	/// </summary>
	private List<User_artifact_wish_log> listUserArtifactWishLog = new List<User_artifact_wish_log>();
	public Dictionary<int, User_artifact_wish_log> dicUserArtifactWishLog = new Dictionary<int, User_artifact_wish_log>();
	
	public void LoadUserArtifactWishLog(JsonData jd) {
		if(jd.IsArray) {
			for(int i = 0; i < jd.Count; i++) {
				AddUserArtifactWishLog(jd[i]);
			}
		} else {
			AddUserArtifactWishLog(jd);
		}
		// After merging, logs already collected are pruned.
		HandlerIsGetLog();
	}
	
	private void HandlerIsGetLog() {
		
		// Keys are gathered first because removing from a Dictionary while enumerating its Keys
		// throws InvalidOperationException.
		List<int> key = new List<int>();
		
		foreach(int k in dicUserArtifactWishLog.Keys) {
			if(dicUserArtifactWishLog[k].isGet == 1) {
				key.Add(k);
			}
		}
		
		for(int t = 0; t < key.Count; t++) {
			dicUserArtifactWishLog.Remove(key[t]);
		}
		
		// The dictionary drops only isGet 1, while the list keeps only isGet 0. A log with any
		// other isGet value stays in the dictionary but leaves the list.
		listUserArtifactWishLog = listUserArtifactWishLog.FindAll(delegate(User_artifact_wish_log d) {
			return d.isGet == 0;
		});
	}
	
	private void AddUserArtifactWishLog(JsonData jd) {
		// aid is parsed from the value's string form, so the JSON may carry it as a number or a
		// string.
		int aid = int.Parse(jd["aid"].ToString());
		User_artifact_wish_log m = null;
		
		if(dicUserArtifactWishLog.ContainsKey(aid)) {
			m = dicUserArtifactWishLog[aid];
		} else {
			m = new User_artifact_wish_log();
			dicUserArtifactWishLog.Add(aid, m);
			listUserArtifactWishLog.Add(m);
		}
		
		// A repeated aid overwrites the existing log instead of adding a second one.
		m.SetData(jd);
	}
	// 基础表
	public  List<Base_artifact_upgrade> ListBaseArtifactUpgrade {
		get {
			if (_listBaseArtifactUpgrade == null)
				_listBaseArtifactUpgrade = Singleton.Instance.DBH.SelectDB<Base_artifact_upgrade>("base_artifact_upgrade", string.Empty, string.Empty);
			return _listBaseArtifactUpgrade;
		}
	}
	public  List<Base_artifact_wish> ListBaseArtifactWish {
		get {
			if (_listBaseArtifactWish == null)
				_listBaseArtifactWish = Singleton.Instance.DBH.SelectDB<Base_artifact_wish>("base_artifact_wish", string.Empty, string.Empty);
			return _listBaseArtifactWish;
		}
	}
	public  List<Base_artifact_wish_upgrade> ListbaseArtifactWishUpgrade {
		get {
			if (_listbaseArtifactWishUpgrade == null)
				_listbaseArtifactWishUpgrade = Singleton.Instance.DBH.SelectDB<Base_artifact_wish_upgrade>("base_artifact_wish_upgrade", string.Empty, string.Empty);
			return _listbaseArtifactWishUpgrade;
		}
	}
	
	public  List<Base_artifact_star_upgrade> ListBaseArtifactStarUpgrade {
		get {
			if (_listBaseArtifactStarUpgrade == null)
				_listBaseArtifactStarUpgrade = Singleton.Instance.DBH.SelectDB<Base_artifact_star_upgrade>("base_artifact_star_upgrade", string.Empty, string.Empty);
			return _listBaseArtifactStarUpgrade;
		}
	}
	
	// 得到1部分的 信息
	public List<User_artifact_wish_log> GetUserArtifactWishByAid(int aid) {
		
		// Matches on BaseData.aid of each uncollected log, not on the dictionary key.
		return listUserArtifactWishLog.FindAll(
			delegate(User_artifact_wish_log d) {
				return d.BaseData.aid == aid;
			}
			);
	}
	
	public User_artifact_wish_log GetUserArtifactWishByID(int id) {
		
		return listUserArtifactWishLog.Find(
			delegate(User_artifact_wish_log d) {
				return d.BaseData.id == id;
			}
			);
	}
	
	// 得到许愿已经结束的 信息
	public User_artifact_wish_log GetUserArtifactWishOnWished(int aid = -1) {
		return listUserArtifactWishLog.Find(
			delegate(User_artifact_wish_log d) {
				// A wish counts as finished once its endTime has passed and it is uncollected. aid
				// -1 matches any artifact, and the first match in list order is returned.
				return d.isGet == 0 && d.endTime > 0 && Singleton.Instance.curServerTime > d.endTime && ((aid == -1) ? true : (d.BaseData.aid == aid));
			}
			);
	}
	
	// 得到许愿正在 许愿的 信息
	public User_artifact_wish_log GetUserArtifactWishOnWishing(int aid = -1) {
		return listUserArtifactWishLog.Find(
			delegate(User_artifact_wish_log d) {
				// A wish counts as in progress while before its endTime. At exactly endTime
				// neither this nor GetUserArtifactWishOnWished matches.
				return d.isGet == 0 && d.endTime > 0 && Singleton.Instance.curServerTime < d.endTime && ((aid == -1) ? true : (d.BaseData.aid == aid));
			}
			);
	}
	
	public bool IsUpgradeItemEnough(string value) {
		// The cost is comma-separated, and each entry's part after '_' is "itemId:count". For
		// example, "a_101:3" needs bag item 101 with num of at least 3. A missing item or a short
		// count fails the whole check.
		string[] arr = value.ToArray(',', true, true);
		for(int i = 0; i < arr.Length; i++) {
			string[] arr2 = arr[i].ToArray('_', true, true);
			arr2 = arr2[1].ToArray(':', true, true);
			int itemId = int.Parse(arr2[0]);
			int num = int.Parse(arr2[1]);
			User_item item = DataPort.item.GetUserBag(itemId);
			if(item != null) {
				if(item.num < num) {
					return false;
				}
			} else {
				return false;
			}
		}

		return true;
	}
	
	/// <summary>
	/// Returns false when no wish record is loaded. Otherwise it scans this artifact's wish rows in
	/// sort order and returns true at the first row that is unlocked by lv, has wishes left under
	/// wishMax, and is affordable.
	/// </summary>
	public bool IsCanWish(User_artifact ua) {
		bool isCanWish = false;
		User_artifact_wish baseWish = userWish;
		if(baseWish != null) {
			List<Base_artifact_wish> baseArtWishs = DataPort.artifact.ListBaseArtifactWish.FindAll(delegate(Base_artifact_wish d) {
				return d.aid == ua.aid;
			});
			
			baseArtWishs.Sort(delegate(Base_artifact_wish x, Base_artifact_wish y) {
				return x.sort.CompareTo(y.sort);
			});
			
			for(int i = 0; i < baseArtWishs.Count; i++) {
				Base_artifact_wish baseArtWish = baseArtWishs[i];
				if(ua.lv >= baseArtWish.open) {
					if(DataPort.BaseInit.wishMax - baseWish.wish > 0) {
						if(baseArtWish.free > 0) {
							// For a free row, remaining free wishes suffice. Otherwise the row's
							// item cost must be covered.
							if(DataPort.BaseInit.wishFree - baseWish.free2 > 0) {
								return true;
							} else if(DataPort.artifact.IsUpgradeItemEnough(baseArtWish.cost)){
								return true;
							}
						} else if(DataPort.artifact.IsUpgradeItemEnough(baseArtWish.cost)) {
							return true;
						}
					}
				}
			}
		}
		return isCanWish;
	}
	
	/// <summary>
	/// Returns true if any owned artifact shows the disk red dot.
	/// </summary>
	public bool IsArtifactDiskRed() {
		int len = queueNotSort.Count;
		
		for (int i = 0; i < len; i++) {
			
			if (IsArtifactDiskRed (queueNotSort [i].aid)) {
				
				return true;
			}
		}
		
		return false;
	}
	public bool IsArtifactDiskRed(int aid) {
		// Reads the queue through DataPort.artifact rather than this instance.
		Dictionary<int, User_artifact> baseData = DataPort.artifact.queue;
		if(baseData != null) {
			if(!baseData.ContainsKey(aid)) return false;
			User_artifact ua = baseData[aid];
			// Below lv 2 every spec slot must be "2" before any upgrade is considered.
			if(ua.lv < 2) {
				string[] arr = ua.spec;
				for(int i = 0; i < arr.Length; i++) {
					if (arr[i] != "2") {
						return false;
					}
				}
			}
			// upgrade是否可升级
			Base_artifact_upgrade upgradeD = DataPort.artifact.ListBaseArtifactUpgrade.Find(delegate (Base_artifact_upgrade d) {
				return d.aid == ua.aid && d.lv == ua.lv + 1;
			});
			// At lv 1 only the level upgrade is checked.
			if(ua.lv == 1 && upgradeD != null && DataPort.artifact.IsUpgradeItemEnough(upgradeD.cost)) {
				return true;
			}
			if(ua.lv >= 2) {
				// The artifact is at the top when no next level exists and sort has reached the
				// spec length. For example, 8 specs with sort 8 gives false.
				if(upgradeD == null && ua.sort == ua.spec.Length) {// 到最大级了
					return false;
				}
				// The next star step at the same lv is checked first. The level upgrade is checked
				// only when no further star row exists.
				Base_artifact_star_upgrade nextD = DataPort.artifact.ListBaseArtifactStarUpgrade.Find(delegate (Base_artifact_star_upgrade d) {
					return d.aid == ua.aid && d.lv == ua.lv && d.sort == ua.sort + 1;
				});
				if(nextD != null) {
					if(DataPort.artifact.IsUpgradeItemEnough(nextD.cost)) return true;
				} else if(upgradeD != null){
					if(DataPort.artifact.IsUpgradeItemEnough(upgradeD.cost)) return true;
				}
			}
		}
		return false;
	}
	#endregion
	#endregion
}
