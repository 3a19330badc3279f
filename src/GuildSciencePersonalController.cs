/*
 * Lists every personal science with the player's level in each, and sends upgrade requests. The
 * list is built in two passes: BaseInitData makes one level-0 entry per base-table row, then
 * SetUserData overwrites levels from the player's data by matching sort, so this order must be
 * kept. A cell's upgrade callback posts Guild.updatePlv. The reply plays a sound and an effect at
 * the cell's icon, notifies onUpgradeData, and rebuilds the list with the same two passes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common;
using System;
using LitJson;
public class GuildSciencePersonalController : DataListController<GuildSciencePersonalCellVo>
{
	
	[SerializeField]
	private GameObject[] preEffSkill;
	
	public Action onUpgradeData;
	       [SerializeField]
private AudioClip[] audioClips;
	//个人科技的基础数据
	private List<Base_science_person> listBaseGuildScience;
	/// <summary>
	/// Loads the whole base table on first access and caches it; OnDestroy drops the cache.
	/// </summary>
	public List<Base_science_person> ListBaseGuildScience
	{
		get{
			if(listBaseGuildScience == null){
				listBaseGuildScience = Singleton.Instance.DBH.SelectDB<Base_science_person>("base_science_person");
			}
			return listBaseGuildScience;
		}
	}
	
	public GuildSciencePersonalController ()
	{
	}
	
	protected override void Awake ()
	{
		SetTableView ();
	}
	
	void Start()
	{
		BaseInitData();
		SetUserData();
		ReloadToTop();
	}
	
	void Update()
	{
	}
	
	protected override void OnBeforeShow ()
	{
		base.OnBeforeShow ();
	}
	
	protected override void OnAfterShow ()
	{
		base.OnAfterShow ();
	}
	
	public void BaseInitData()
	{
		if(dataList == null)
		{
			dataList = new List<GuildSciencePersonalCellVo>();
		}
		dataList.Clear();
		for (int i = 0; i < ListBaseGuildScience.Count; i++)
		{
			Base_science_person base_person = ListBaseGuildScience[i];
			GuildSciencePersonalCellVo g = new GuildSciencePersonalCellVo();
			g.sort = base_person.sort;
			g.lv = 0;
			dataList.Add(g);
		}
	}

	private void SetUserData()
	{
		//使用用户数据进行刷新,此处必定已初始化过了
		List<User_sciencePersonData> listUserData=DataPort.sciencePerson.UserSciencePerson.ListUserPerson;
		if(listUserData != null)
		{
			for(int i=0;i<listUserData.Count;i++)
			{
				User_sciencePersonData person=listUserData[i];
				if(person != null)
				{
					// Find returns null for a user entry whose sort is not in the base table, and
					// the next line would then throw.
					GuildSciencePersonalCellVo vo=dataList.Find(delegate(GuildSciencePersonalCellVo obj)
					                                                      {
						return obj.sort == person.BaseData.sort;});
					vo.sort = person.BaseData.sort;
					vo.lv = person.lv;
				}
			}
		}
	}
	
	protected override void OnNewCell(RectTransform cell, int i)
	{
		base.OnNewCell(cell, i);
	}
	
	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		base.OnUpdateCell(cell, i);
		var c = cell.GetComponent<GuildSciencePersonalCell>();
		c.Data = dataList[i];
		//订阅点击按钮事件
		c.OnClickBtnAct = OnClickBtnContribute;
	}
	
	//请求升级
	private void OnClickBtnContribute(int sid,Vector3 v)
	{
		// The position is copied now because the effect is placed only when the reply arrives.
		Vector3 btnTransPos;
		btnTransPos = new Vector3();
		btnTransPos.x = v.x;
		btnTransPos.y = v.y;
		btnTransPos.z = v.z;
		JsonData jd = new JsonData();
		jd["index"]=sid;
		SocketController.api ("Guild.updatePlv",jd,(d)=>{
			BaseISingleton<SoundManager>.I.PlayKeySound2D(this.audioClips[0]);
			GameObject obj = ObjectPoolManager.Spawn(preEffSkill[0]);
			Transform tran = obj.transform;
			         tran.parent = base.transform;
			         tran.position = btnTransPos;
			// Returns the effect to the pool after a delayTime of 3.
			obj.AddComponent<ObjectDestroyInPool>().delayTime = 3;

			if(onUpgradeData != null)
			{
				onUpgradeData();
			}
			BaseInitData();
			SetUserData();
			Reload();
		});
	}

	void OnDestroy()
	{
		if(listBaseGuildScience != null)
		{
			listBaseGuildScience.Clear();
		}
		onUpgradeData = null;
		listBaseGuildScience = null;
	}
}
