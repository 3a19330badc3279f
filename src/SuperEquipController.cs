/*
 * Drives the artifact screen: a wheel of four slots turned by left and right buttons, a name
 * label, tabs and red dots. The wheel index maps onto DataPort.artifact.queueNotSort for owned
 * artifacts and onto base_artifact rows beyond them. Each selection runs UpdateUI, which picks the
 * artifact and tab and calls SelectTab. SelectTab lazily creates the activation, soul or wish
 * panel, passes the artifact to every created panel with a visible flag only for the chosen tab,
 * then recomputes red dots. Update eases the spinner toward rotTarZ, and data changes arrive
 * through onValueChanged, subscribed in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class SuperEquipController : MonoBehaviour {

	[SerializeField]
	private Transform spinner;

	[SerializeField]
	private HeroPropertyInfoController heroPropertyInfoController;
	[SerializeField]
	private RectTransform[] rectSuperEquip;
	[SerializeField]
	private SpriteRenderer[] superEquipRen;
	[SerializeField]
	private Animator[] superEquipAni;
	[SerializeField]
	private GameObject parentObj;
	[SerializeField]
	private Text txtName;

	[SerializeField]
	private TabController tabController;

	[SerializeField]
	private GameObject hideTab;

	[SerializeField]
	private GameObject effSuperEquipSoulUp;
	[SerializeField]
	private GameObject effSuperEquipSoulUpSp;
	[SerializeField]
	private GameObject effSuperEquipSoulUpSpText;

	[SerializeField]
	private GameObject superEquipWishObj;
	[SerializeField]
	private GameObject superEquipActivityObj;
	[SerializeField]
	private GameObject superEquipSoulObj;
	[SerializeField]
	private SuperEquipPropertyInfo superEquipPropertyInfo;

	private SuperEquipADController superEquipAD;
	private SuperEquipSoul superEquipSoul;
	private SuperEquipWishController superEquipWish;

	private int selectTabIndex = 1;
	/// <summary>
	/// Target spinner angle; -1 or below means no rotation is running.
	/// </summary>
	private float rotTarZ = -1f; //-1为不动
	/// <summary>
	/// Angle per index. Index 4 sits at 0 while index 0 sits at 359, which lets the wrap in the
	/// click handlers turn the short way.
	/// </summary>
	private int[] pos = {359, 270, 180, 90, 0};
	/// <summary>
	/// Runs from 0 to 4, where 4 stands for slot 0 again.
	/// </summary>
	private int index = 0;
	private int selectIndex = 0;
	private User_artifact selectArtifact;
	private int superEquipNum;

	private Vector3 initScale = new Vector3(1, 1, 1);
	private Vector3 bigScale = new Vector3(1.4f, 1.4f, 1);

	private List<Base_artifact> listArt = new List<Base_artifact>();
	private Color initColor = new Color(1, 1, 1, 1);
	private Color backColor = new Color(120/255f, 86/255f, 86/255f, 1);
	[HideInInspector]
	public bool isUpdatePetFight;

	private bool isInit = true;
	public bool needUpdate = true;

	//red
	[SerializeField]
	private GameObject[] redTab;

	[SerializeField]
	private Text txt_actOrDisk;
	
	[SerializeField]
	private GameObject[] reds;
	
	public static SuperEquipController instance = null;
	
	void Awake()
	{
		instance = this;
        
        UIController.instance.setCameraUIBackActive(true);

        listArt = Singleton.Instance.DBH.SelectDB<Base_artifact>("base_artifact", "1", string.Empty);
		// Number of owned artifacts; indexes below it are owned, and the rest fall back to
		// listArt.
		superEquipNum = DataPort.artifact.queueNotSort.Count;

		rectSuperEquip[index].localScale = bigScale;
		// UpdateUI may set selectTabIndex to 3 on this first call, which skips the Artifact.init
		// request below.
		UpdateUI();
		UpdateSuperEquipIcon();
		DataPort.artifact.onValueChanged += OnValueChanged;
		UpdateSuperEquipColor();

        DORVILIO.Walk.ControllerNode.onOpenUI("SuperEquip");

        if (selectTabIndex != 3)
        {
            SocketController.api("Artifact.init", null, delegate (JsonData data1)
            {
                return;
			}, true);
		}
	}
	void Start()
	{
		StartCoroutine(SuperEquipAni());
	}

	IEnumerator SuperEquipAni()
	{
		for(int i=0, curCount = superEquipAni.Length; i<curCount; i++)
		{
			superEquipAni[i].enabled = true;
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	private void OnValueChanged()
	{
		if(needUpdate)
		{
			UpdateUI();
			UpdateSuperEquipIcon();
		}
	}
	
	public void UpdateUIData()
	{
		OnValueChanged();
	}

	/// <summary>
	/// 是否未选中装备
	/// </summary>
	/// <param name="isGrey"></param>
	private void SetHideTab(bool isGrey)
	{
		Button[] itemButtons = hideTab.GetComponentsInChildren<Button>();
		foreach(Button button in itemButtons)
		{
			button.enabled = !isGrey;
		}
		hideTab.SetGrey(isGrey, true, true);
	}

	/// <summary>
	/// 更新页面
	/// </summary>
	private void UpdateUI()
	{
		// Index 4 is the same slot as 0.
		selectIndex = index == 4 ? 0 : index;
		selectArtifact = null;
		if(selectIndex < superEquipNum)
		{
			SetHideTab(false);
			selectArtifact = DataPort.artifact.queueNotSort[selectIndex];
			// Levels above 1 append a suffix, so level 3 shows "+2".
			txtName.text = selectArtifact.BaseArtifact.name + (selectArtifact.lv > 1 ? "+" + (selectArtifact.lv-1) : string.Empty);
			// Only the first call picks the tab from the activity count; later calls keep the
			// current tab. Tab controller positions are one below selectTabIndex: an activity
			// count of 8 or more opens position 2 (tab 3), and anything less opens position 1 (tab
			// 2).
			if(isInit)
			{
				int tmpActivityNum = DataPort.artifact.GetActivityNum(selectArtifact.aid);
				if(tmpActivityNum >= 8)
				{
					this.tabController.OnSwitchTab(2);
					selectTabIndex = 3;
				}
				else
				{
					this.tabController.OnSwitchTab(1);
					selectTabIndex = 2;
				}
			}
			SelectTab(selectTabIndex);
		}
		else if(selectIndex < listArt.Count)
		{
			txtName.text = string.Empty;
			SetHideTab(true);
			selectTabIndex = 1;
			this.tabController.OnSwitchTab(0);
			SelectTab(selectTabIndex, "0");
		}
		else
		{
			txtName.text = "????";
			SetHideTab(true);
			selectTabIndex = 1;
			this.tabController.OnSwitchTab(0);
			SelectTab(selectTabIndex, "0");
		}
		isInit = false;
	}

	public void UpdateCurRedStatus()
	{
		if(selectArtifact != null)
		{
			bool r1 = DataPort.artifact.IsCheckCurArtifactActivity(selectArtifact.aid);
			bool r2 = DataPort.artifact.IsArtifactDiskRed(selectArtifact.aid);
			// Dot 1 lights if the selected artifact has an activity or disk red.
			bool tempRed = r1 || r2;
			UpdateRedActive(1, tempRed);
			// redTab 1 turns on as soon as one other owned artifact passes the combined check. Any
			// exception while checking leaves it off.
			try
			{
				List<User_artifact> tempList = DataPort.artifact.queueNotSort.FindAll(delegate(User_artifact obj) {
					return obj.aid != selectArtifact.aid;
				});
				
				bool rr = false;
				
				User_artifact_wish_log tempWishingLog = DataPort.artifact.GetUserArtifactWishOnWishing();
				User_artifact_wish_log tempWishedLog = DataPort.artifact.GetUserArtifactWishOnWished();
				
				foreach ( User_artifact a in tempList)
				{
					if(DataPort.artifact.IsCheckCurArtifactActivity(a.aid) 
						|| DataPort.artifact.IsArtifactDiskRed(a.aid) 
						|| (tempWishedLog != null && selectArtifact.aid == tempWishedLog.BaseData.aid)
						|| (tempWishingLog == null && DataPort.artifact.IsCanWish(a)))
					{
						rr = true;
						break;
					}
				}
				UpdateRedTabActive(1, rr);
				
				// Dot 3 lights when the finished wish belongs to the selected artifact, or when no
				// wish is running and the selected artifact can wish.
				UpdateRedActive(3, (tempWishedLog != null && selectArtifact.aid == tempWishedLog.BaseData.aid)
							   || (tempWishingLog == null && DataPort.artifact.IsCanWish(selectArtifact)));
			}
			catch{
				UpdateRedTabActive(1, false);
			}
			bool r41 = DataPort.artifact.IsCheckSoulMax(50f);
			bool r42 = DataPort.artifact.IsCheckSoulSave ();
			bool r5 = DataPort.artifact.IsChectSoulLvMax(selectArtifact.aid);
			bool r6 = DataPort.artifact.IsSoulActived(selectArtifact.aid);
			// Dot 2 needs r5 and an activated soul, plus either the soul check at 50 or the
			// saved-soul check.
			if(((r41 && r6) || (r42 && r6)) && r5)
			{
				UpdateRedActive(2, true);
			}
			else
			{
				UpdateRedActive(2, false);
			}
		}
		else
		{
			UpdateRedActive(1, false);
			UpdateRedTabActive(1, false);
			UpdateRedActive(2, false);
			UpdateRedActive(3, false);
		}
		
	}

	private void UpdateRedMessage()
	{
		DataPort.redMessage.UpdateMessageByName("artifact/wish", null);
		DataPort.redMessage.UpdateMessageByName("artifact/upgrade", null);
		DataPort.redMessage.UpdateMessageByName("artifact/input", null);
		DataPort.redMessage.UpdateMessageByName("artifact/active", null);
		DataPort.redMessage.UpdateMessageByName("artifact", null);
	}

	public void UpdateRedTabActive(int index, bool value)
	{
		redTab[index].SetActive(value);
	}
	
	public void UpdateRedActive(int index, bool value)
	{
		
		reds[index].SetActive(value);
	}

	/// <summary>
	/// 更改转盘颜色
	/// </summary>
	private void UpdateSuperEquipIcon()
	{
		// Four wheel slots. Owned slots use the aid_lv sprite, unowned listed rows with status 1
		// use id_0, and other slots keep their current sprite.
		for(int i=0; i<4; i++)
		{
			if(superEquipNum > i)
			{
				superEquipRen[i].sprite = LoadManager.GetBundleAsset<Sprite>("icon/artifact", DataPort.artifact.queueNotSort[i].aid + "_" + DataPort.artifact.queueNotSort[i].lv);
			}
			else if(listArt.Count > i)
			{
				if(listArt[i].status == 1)
				{
					superEquipRen[i].sprite = LoadManager.GetBundleAsset<Sprite>("icon/artifact", listArt[i].id + "_0");
				}
			}
		}
	}

	void Update()
	{
		if(rotTarZ > -1)
		{
			// The spinner snaps once it is within 1 degree of the target. Otherwise it moves a
			// share of the remaining gap each frame: at 60 fps that share is 10 × 1/60, a sixth,
			// so a 90 degree gap shrinks to 75.
			if(Mathf.Abs(spinner.eulerAngles.z - rotTarZ) <= 1)
			{
				spinner.SetEulerAnglesZ(rotTarZ);
				rotTarZ = -1;
			}
			else
			{
				float cur = spinner.eulerAngles.z;
				spinner.SetEulerAnglesZ((rotTarZ - cur) * 10f * Time.deltaTime + cur);
			}
			
		}
	}

	private void SelectTab(int _selectIndex, string _pro="")
	{
		selectTabIndex = _selectIndex;
		Base_artifact baseArtifact;
		if(selectArtifact != null)
		{
			baseArtifact = selectArtifact.BaseArtifact;
		}
		else
		{
			// With no owned artifact, the mapped slot (index 4 is slot 0) picks the base artifact.
			baseArtifact = listArt[selectIndex];
		}
		
		superEquipPropertyInfo.SetData(selectArtifact, selectTabIndex == 1, _pro, baseArtifact);

		// A panel is created only when its tab is first chosen. Once created, it still gets
		// SetData on every call, with false when another tab is chosen, which hides it.
		if(selectTabIndex == 2 || superEquipAD != null)
		{
			if(superEquipAD == null)
			{
				GameObject go = Instantiate(superEquipActivityObj) as GameObject;
				go.transform.SetParent(parentObj.transform, false);
				superEquipAD = go.GetComponent<SuperEquipADController>();
			}
			superEquipAD.SetData(selectArtifact, selectTabIndex == 2);
		}
		if(selectTabIndex == 3 || superEquipSoul != null)
		{
			if(superEquipSoul == null)
			{
				GameObject go = Instantiate(superEquipSoulObj) as GameObject;
				go.transform.SetParent(parentObj.transform, false);
				superEquipSoul = go.GetComponent<SuperEquipSoul>();
			}

			superEquipSoul.SetData(selectArtifact, selectTabIndex == 3);
		}
		if(selectTabIndex == 4 || superEquipWish != null)
		{
			if(superEquipWish == null)
			{
				GameObject go = Instantiate(superEquipWishObj) as GameObject;
				go.transform.SetParent(parentObj.transform, false);
				superEquipWish = go.GetComponent<SuperEquipWishController>();
			}

			superEquipWish.SetData(selectArtifact, selectTabIndex == 4);
		}
		
		// Every tab change recomputes the local dots first and then the shared red messages.
		UpdateCurRedStatus();
		UpdateRedMessage();
		
	}

	private void UpdateSuperEquipColor()
	{
		for(int i=0; i<4; i++)
		{
			// The highlighted slot keeps full colour, and index 4 lights slot 0.
			if(i == index || (index == 4 && i == 0))
			{
				superEquipRen[i].color = initColor;
			}
			else
			{
				superEquipRen[i].color = backColor;
			}
		}
	}

	public void SuperEquipSoulUp()
	{
		GameObject go = ObjectPoolManager.Spawn(effSuperEquipSoulUp);
		// The effect attaches to the current wheel slot and returns to the pool after 1.67
		// seconds.
		go.transform.parent = rectSuperEquip[index].transform;
		go.transform.localPosition = new Vector3(0f, 118f, 31f);
		go.transform.localScale = new Vector3(50f, 50f, 50f);
		go.AddComponent<ObjectDestroyInPool>().delayTime = 1.67f;
		MasterAudio.PlaySound("HeroExpUp");
	}

	public void SuperEquipSoulUpSp(string _num="")
	{
		GameObject go = ObjectPoolManager.Spawn(effSuperEquipSoulUpSp);
		go.transform.parent = rectSuperEquip[index].transform;
		go.transform.localPosition = new Vector3(0f, 10f, -10f);
		go.transform.localScale = new Vector3(50f, 50f, 50f);
		go.AddComponent<ObjectDestroyInPool>().delayTime = 1.67f;
		
		GameObject g = ObjectPoolManager.Spawn(effSuperEquipSoulUpSpText);
		SuperEquipEffUp seu = g.GetComponent<SuperEquipEffUp>();
		seu.SetText(_num);
		g.transform.parent = rectSuperEquip[index].transform;
		g.transform.localPosition = new Vector3(0f, 10f, 0);
		g.transform.localScale = new Vector3(1f, 1f, 1f);
		g.AddComponent<ObjectDestroyInPool>().delayTime = 1.67f;
		
		MasterAudio.PlaySound("HeroExpUp");
	}

	public void OnClickBtnLeft()
	{
		rectSuperEquip[index].localScale = initScale;
		// Wrapping left from slot 0 (index 0 or 4) jumps the spinner to 0 and sets index 3, so the
		// wheel eases from 0 to 90 instead of turning through the seam.
		if(index <= 0 || index >= 4)
		{
			Vector3 view = spinner.eulerAngles;
			view.z = 0;
			spinner.eulerAngles = view;
			index = 3;
		}
		else
		{
			index--;
		}
		rectSuperEquip[index].localScale = bigScale;
		rotTarZ = pos[index];
		UpdateUI();
		UpdateSuperEquipColor();
	}
	public void OnClickBtnRight()
	{
		rectSuperEquip[index].localScale = initScale;
		// Wrapping right from slot 0 sets the spinner to 359 and index 1, easing to 270. Going
		// right from index 3 reaches index 4 at 0, so the easing never crosses the 0/359 seam.
		if(index <= 0 || index >= 4)
		{
			Vector3 view = spinner.eulerAngles;
			view.z = 359;
			spinner.eulerAngles = view;
			index = 1;
		}
		else
		{
			index++;
		}
		rectSuperEquip[index].localScale = bigScale;
		rotTarZ = pos[index];
		UpdateUI();
		UpdateSuperEquipColor();
	}

	public void OnClickSelectTab(int _selectIndex)
	{
		SelectTab(_selectIndex);
	}

	public void OnClickCloseUI()
	{
        UIController.instance.setCameraUIBackActive(false);
        MainController.CloseUI("SuperEquip");
	}
	
	void OnDestroy()
	{
		DORVILIO.Walk.ControllerNode.onCloseUI("SuperEquip");
		DataPort.artifact.onValueChanged -= OnValueChanged;
		// The flag is set after a successful spec activation, and pets are refreshed once here on
		// close.
		if(isUpdatePetFight)
		{
			DataPort.pet.UpdateAllUserPet();
		}
		instance = null;
	}
	
}
