/*
 * Runs a hero formation screen with three parts: a scrolling list of owned pets, slot targets that
 * pets are dragged onto, and a spinner that turns to choose which slot's equipment is shown.
 * OnAfterShow creates the equipment cells, spawns models on occupied slots and then refreshes the
 * UI. The drag callbacks registered in OnEnable send Pet.SetFormation requests, and each reply
 * refreshes the list and the equipment panel. The `position` field (1-based slot shown), the
 * commonCells list and the curPosEids arrays are shared state, all refilled by
 * UpdateUIEquipOnCurrentPosition. redDots[0] and redDots[1] decide whether the one-key upgrade and
 * one-key equip actions may run.
 */
using DarkTonic.MasterAudio;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Also handles drags on the panel itself to turn the spinner. The static Instance always points at
/// the most recently awakened copy.
/// </summary>
public class HeroController : DataListController<User_pet>, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	[SerializeField]
	private Image ImgCont;

	[SerializeField]
	private Transform[] equipsTrans;

	[SerializeField]
	private Transform spinner;

	[SerializeField]
	private FollowObjTarget[] followTargets;

	[SerializeField]
	private GameObject[] dragReminders;

	[SerializeField]
	private GameObject prefabModel;

	[SerializeField]
	private GameObject[] redDots;

	[SerializeField]
	private Text txtFightPower;

	[SerializeField]
	private GameObject[] preEffOnEquip;

	[SerializeField]
	private GameObject preEffRoleSet;

	[SerializeField]
	private GameObject soundWinRes;

	[SerializeField]
	private GameObject maskPickHero;

	private List<CommonCell> commonCells = new List<CommonCell>();

	/// <summary>
	/// Sentinel value meaning no spinner drag is in progress. OnDrag does nothing while it holds,
	/// and OnEndDrag restores it.
	/// </summary>
	private Vector3 lastPos = new Vector3(9999f, 9999f, 9999f);

	/// <summary>
	/// Sum of the signed angles applied during the current drag. Its sign picks the snap direction
	/// in OnEndDrag; zero means no snap.
	/// </summary>
	private float rotTotalZ;

	/// <summary>
	/// Snap target angle for Update to ease toward. -1 means idle.
	/// </summary>
	private float rotTarZ = -1f;

	/// <summary>
	/// 0-based index into pos, while `position` is the 1-based slot. Update always sets both
	/// together; for example, a snap to 240 gives position 3 and currentPosition 2.
	/// </summary>
	private int currentPosition;

	private int position = 1;

	private bool isRedDotEquip;

	private bool isRedDotEquipUp;

	private Transform thisT;

	private Coroutine waitServerCallBack;

	/// <summary>
	/// Per equipment type (index = type - 1), the id currently worn. 0 means the type is empty.
	/// </summary>
	private int[] curPosEidsOri = new int[6];

	/// <summary>
	/// Per equipment type, the id that one-key equip would wear: the better of the worn item and
	/// the best available one. 0 means none.
	/// </summary>
	private int[] curPosEidsMost = new int[6];

	/// <summary>
	/// Spinner angle for each page index. Index 3 (360) looks the same as 0, and Update treats it
	/// as slot 1.
	/// </summary>
	private int[] pos = new int[4]
	{
		0,
		120,
		240,
		360
	};

	[SerializeField]
	private GameObject[] RedEquipNode;

	[SerializeField]
	private GameObject btnEquipMaster;

	public static HeroController Instance = null;

	protected override void Awake()
	{
		base.Awake();
		GameObject gameObject = Object.Instantiate(soundWinRes);
		gameObject.transform.SetParent(base.transform, false);
		thisT = base.transform;
		// Only the newest instance survives. An older one is destroyed immediately rather than at
		// the end of the frame.
		if (Instance != null)
		{
			Object.DestroyImmediate(Instance.gameObject);
		}
		Instance = this;
		// During the tutorial the background image is hidden.
		if (TeachStepManage.IsTeach())
		{
			ImgCont.enabled = false;
		}
	}

	private void OnEnable()
	{
		// The follow-object callbacks for channel 1 and the fight power subscription exist only
		// while the object is enabled. OnDisable removes both, so they stay paired.
		FollowObjVoSetting followObjVoSetting = new FollowObjVoSetting();
		followObjVoSetting.onNewRes = OnNewFollowObj;
		followObjVoSetting.onBeginDragRes = OnBeginFollowObj;
		followObjVoSetting.onPutRes = OnPutFollowObj;
		followObjVoSetting.onRemoveRes = OnRemoveFollowObj;
		followObjVoSetting.onCancelRes = OnCancelFollowObj;
		followObjVoSetting.onReplaceRes = OnReplaceFollowObj;
		followObjVoSetting.onClickRes = OnClickFollowObj;
		FollowObjVo.AddSetting(1, followObjVoSetting);
		DataPort.pet.onUpdateUserFightPower += UpdateUIUserFightPower;
	}

	private void OnDisable()
	{
		FollowObjVo.RemoveSetting(1);
		DataPort.pet.onUpdateUserFightPower -= UpdateUIUserFightPower;
	}

	/// <summary>
	/// Clearing Instance here lets the next Awake skip destroying anything.
	/// </summary>
	private void OnDestroy()
	{
		Instance = null;
		foreach (CommonCell commonCell in commonCells)
		{
			commonCell.Clear();
		}
	}

	/// <summary>
	/// Hides every slot target, together with the models parented under them.
	/// </summary>
	public void OnBeforeViewHide()
	{
		FollowObjTarget[] array = followTargets;
		foreach (FollowObjTarget followObjTarget in array)
		{
			followObjTarget.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Cell order follows equipsTrans, and a cell's index is later treated as equipment type minus
	/// one. Cells stay hidden until UpdateUIEquipOnCurrentPosition fills them.
	/// </summary>
	protected override void OnAfterShow()
	{
		Transform[] array = equipsTrans;
		foreach (Transform parent in array)
		{
			CommonCell commonCell = CommonCell.Create(parent);
			commonCell.onPointerClick = OnCommonCellClick;
			commonCell.gameObject.SetActive(false);
			commonCells.Add(commonCell);
		}
		// The role is still in this list so that its model is spawned. UpdateDataList removes it
		// afterwards.
		dataList = DataPort.pet.GetAllUserPet().FindAll((User_pet dd) => dd.lv > 0);
		foreach (User_pet data in dataList)
		{
			// A position of 0 or less means the pet is not in the formation. Position p maps to
			// followTargets[p - 1].
			if (data.position <= 0)
			{
				continue;
			}
			FollowObjRes component = UnityEngine.Object.Instantiate(prefabModel).GetComponent<FollowObjRes>();
			// The role's model is marked unchangeable, which leads to the forced-cancel tip in
			// OnCancelFollowObj.
			component.canChange = !data.IsRole();
			FollowObjTarget followObjTarget = followTargets[data.position - 1];
			component.transform.parent = followObjTarget.transform;
			component.transform.localPosition = Vector3.zero;
			component.transform.localScale = Vector3.one;
			component.transform.localEulerAngles = Vector3.zero;
			component.curTarget = followObjTarget;
			followObjTarget.curRes = component;
			HeroModel component2 = component.GetComponent<HeroModel>();
			// Only the role's model gets the load callback, which turns off its 2D collider once
			// loaded.
			if (data.IsRole())
			{
				component2.onLoadModelComplete = OnModelLoadComplete;
			}
			component2.Data = data;
			component2.gameObject.SetLayerRecursively(13);
		}
		// These refreshes read followTargets[].curRes, so they must run after the models are
		// placed above.
		UpdateUIDragReminders();
		UpdateUIEquipOnCurrentPosition();
		UpdateUIUserFightPower();
		UpdateDataList();
		ReloadToTopWithAnimation();
		// Players below user level 20 get an extra tip view.
		if (DataPort.user.GetUser().lv < 20)
		{
			UIViewSwitcher.LoadToState(null, "HeroTipSys", ViewState.Show, "点击角色进行培养", false, false, false, null);
		}
	}

	private void UpdateDataList()
	{
		dataList = dataList.FindAll((User_pet dd) => !dd.IsRole() && dd.lv > 0);
	}

	private void OnModelLoadComplete(HeroModel hm)
	{
		// The callback clears itself so that it runs once per load.
		hm.onLoadModelComplete = null;
		hm.person.GetComponent<BoxCollider2D>().enabled = false;
	}

	/// <summary>
	/// Rebuilds the list from the data port without the role. Reload sorts it again before
	/// redrawing.
	/// </summary>
	internal void ReLoadCardReturn()
	{
		dataList = DataPort.pet.GetAllUserPet().FindAll((User_pet d) => d.lv > 0 && !d.IsRole());
		SortUserPetDataList();
		Reload();
	}

	/// <summary>
	/// Orders by quality, then grow, then lv, all descending, then base id ascending. The loop
	/// afterwards moves unplaced pets ahead of placed ones and keeps the sorted order inside each
	/// group.
	/// </summary>
	private void SortUserPetDataList()
	{
		dataList.Sort(delegate(User_pet left, User_pet right)
		{
			int lv = left.lv;
			int lvDiff = lv - right.lv;
			int grow = left.grow;
			int growDiff = grow - right.grow;
			int quality = left.BasePet.quality;
			int qualityDiff = quality - right.BasePet.quality;
			int id = left.BasePet.id;
			int idDiff = id - right.BasePet.id;
			// -1 when left has the higher lv, so the higher level comes first.
			int lvOrder = (lvDiff <= 0) ? ((lvDiff != 0) ? 1 : 0) : (-1);
			int growOrder = (growDiff <= 0) ? ((growDiff != 0) ? 1 : 0) : (-1);
			int qualityOrder = (qualityDiff <= 0) ? ((qualityDiff != 0) ? 1 : 0) : (-1);
			// The comparison is reversed here, so the lower id comes first.
			int idOrder = (idDiff >= 0) ? ((idDiff != 0) ? 1 : 0) : (-1);
			// Each key is reduced to -1, 0 or 1 and weighted so that the earlier key dominates.
			// Example: left has higher quality (-1) but lower grow (+1), giving -1000 + 100 =
			// -900, so left sorts first.
			int order = qualityOrder * 1000 + growOrder * 100 + lvOrder * 10 + idOrder;
			return (order >= 0) ? ((order != 0) ? 1 : 0) : (-1);
		});
		// FindAll keeps list order, so each group stays sorted.
		List<User_pet> unplaced = dataList.FindAll((User_pet d) => d.position == 0);
		List<User_pet> placed = dataList.FindAll((User_pet d) => d.position > 0);
		List<User_pet> sorted = new List<User_pet>();
		sorted.AddRange(unplaced);
		sorted.AddRange(placed);
		dataList = sorted;
	}

	/// <summary>
	/// Every redraw goes through the sort first.
	/// </summary>
	public override void Reload()
	{
		SortUserPetDataList();
		base.Reload();
	}

	public override void ReloadToTopWithAnimation()
	{
		SortUserPetDataList();
		base.ReloadToTopWithAnimation();
	}

	/// <summary>
	/// A card dragged out of the list creates a model, which takes the card's pet data. The tag
	/// check limits this to tag 1 objects.
	/// </summary>
	private void OnNewFollowObj(FollowObjDrag drag, FollowObjRes res)
	{
		if (res.tag != 1)
		{
			return;
		}
		HeroCardPitch component = drag.GetComponent<HeroCardPitch>();
		HeroModel component2 = res.GetComponent<HeroModel>();
		component2.gameObject.layer = 5;
		component2.Data = component.Data;
	}

	private void OnBeginFollowObj(FollowObjRes res)
	{
		if (res.tag == 1)
		{
			res.gameObject.SetLayerRecursively(5);
		}
	}

	/// <summary>
	/// Handles a model dropped on a slot. It clears the equipment of the slot it came from in local
	/// data and picks the best items for the new slot by career. It then sends {"index": {"pid",
	/// "eids"}}, for example {"2": {"pid": 5, "eids": "11,12"}}.
	/// </summary>
	private void OnPutFollowObj(FollowObjTarget lastTarget, FollowObjRes res)
	{
		if (res.tag != 1)
		{
			return;
		}
		HeroModel component = res.GetComponent<HeroModel>();
		component.Play("Win", false);
		MasterAudio.PlaySound(component.Data.BasePet.id + "win");
		MasterAudio.PlaySound("petClick");
		component.gameObject.SetLayerRecursively(13);
		int index = res.curTarget.index;
		User_pet data = component.Data;
		// lastTarget is set only when the model moved from another slot.
		if (lastTarget != null)
		{
			UnequipAllEquipmentsInPosition(lastTarget.index);
		}
		string eids = EquipMostPowerfulEquipmentsInPosition(index, data.BasePet.career);
		JsonData jsonData = new JsonData();
		jsonData.SetJsonType(JsonType.Object);
		JsonData jsonData2 = new JsonData();
		jsonData2.SetJsonType(JsonType.Object);
		jsonData2["pid"] = data.pid;
		jsonData2["eids"] = eids;
		jsonData[index.ToString()] = jsonData2;
		// Only one timeout coroutine runs at a time. It blocks picking until the reply arrives or
		// 5 seconds pass.
		CancelWaitServerCallBack();
		waitServerCallBack = StartCoroutine(WaitServerCallBack());
		SocketController.api("Pet.SetFormation", jsonData, delegate
		{
			CancelMask();
			GameObject gameObject = ObjectPoolManager.Spawn(preEffRoleSet, res.transform, Vector3.zero, Vector3.one, 3f);
			gameObject.transform.rotation = res.transform.rotation;
			// The equipment panel is refreshed only if the slot on screen was involved in the
			// move.
			if ((lastTarget != null && lastTarget.index == position) || index == position)
			{
				UpdateUIEquipOnCurrentPosition();
			}
			Reload();
			Teach.StepNext(12);
		});
		// The reminders follow local target state right away instead of waiting for the reply.
		UpdateUIDragReminders();
		MasterAudio.PlaySound("TurnRole");
	}

	private void CancelWaitServerCallBack()
	{
		if (waitServerCallBack != null)
		{
			StopCoroutine(waitServerCallBack);
			waitServerCallBack = null;
		}
	}

	private void CancelMask()
	{
		CancelWaitServerCallBack();
		SetMaskPickHero(false);
	}

	/// <summary>
	/// Shows the pick mask, then hides it after 5 seconds unless CancelMask stops the coroutine
	/// earlier.
	/// </summary>
	private IEnumerator WaitServerCallBack()
	{
		SetMaskPickHero(true);
		yield return new WaitForSeconds(5f);
		CancelMask();
	}

	private void SetMaskPickHero(bool value)
	{
		maskPickHero.SetActive(value);
	}

	/// <summary>
	/// Handles a model taken out of its slot. The request is {"index": {"remove": 1}}, and the
	/// slot's panel is cleared if that slot is on screen.
	/// </summary>
	private void OnRemoveFollowObj(FollowObjRes res)
	{
		if (res.tag != 1 || res.curTarget == null)
		{
			return;
		}
		HeroModel component = res.GetComponent<HeroModel>();
		int index = res.curTarget.index;
		JsonData jsonData = new JsonData();
		jsonData.SetJsonType(JsonType.Object);
		JsonData jsonData2 = new JsonData();
		jsonData2.SetJsonType(JsonType.Object);
		jsonData2["remove"] = 1;
		jsonData[index.ToString()] = jsonData2;
		SocketController.api("Pet.SetFormation", jsonData, delegate
		{
			CancelMask();
			if (index == position)
			{
				UpdateUIClearEquipOnCurrentPosition();
			}
			Reload();
			UpdateUIDragReminders();
		});
	}

	/// <summary>
	/// A forced cancel shows a tip that the role's slot is fixed.
	/// </summary>
	private void OnCancelFollowObj(FollowObjRes res, bool forcedCancel)
	{
		if (res.tag == 1)
		{
			res.gameObject.SetLayerRecursively(13);
			if (forcedCancel)
			{
				DataPort.tip.ViewSys("主角上阵位置固定");
			}
		}
	}

	/// <summary>
	/// Handles two slotted models swapping places. Each pid is sent under its slot index, and a
	/// side with no target keeps index -1 and is left out of the payload.
	/// </summary>
	private void OnReplaceFollowObj(FollowObjRes from, FollowObjRes to)
	{
		if (from.tag != 1 || to.tag != 1)
		{
			return;
		}
		HeroModel component = from.GetComponent<HeroModel>();
		component.Play("Win", false);
		MasterAudio.PlaySound(component.Data.BasePet.id + "win");
		MasterAudio.PlaySound("petClick");
		from.gameObject.SetLayerRecursively(13);
		string eidsFrom = string.Empty;
		string eidsTo = string.Empty;
		JsonData jsonData = new JsonData();
		jsonData.SetJsonType(JsonType.Object);
		HeroModel component2 = from.GetComponent<HeroModel>();
		HeroModel component3 = to.GetComponent<HeroModel>();
		int posIdxF = -1;
		int posIdxT = -1;
		JsonData jsonData2 = new JsonData();
		jsonData2.SetJsonType(JsonType.Object);
		jsonData2["pid"] = component2.Data.pid;
		JsonData jsonData3 = new JsonData();
		jsonData3.SetJsonType(JsonType.Object);
		jsonData3["pid"] = component3.Data.pid;
		if (from.curTarget != null)
		{
			posIdxF = from.curTarget.index;
		}
		if (to.curTarget != null)
		{
			posIdxT = to.curTarget.index;
		}
		// Equipment is recomputed only when the careers differ; with the same career, eids is
		// omitted. Both slots are cleared before either is refilled.
		if (component2.Data.BasePet.career != component3.Data.BasePet.career)
		{
			if (from.curTarget != null)
			{
				UnequipAllEquipmentsInPosition(from.curTarget.index);
			}
			if (to.curTarget != null)
			{
				UnequipAllEquipmentsInPosition(to.curTarget.index);
			}
			if (from.curTarget != null)
			{
				eidsFrom = EquipMostPowerfulEquipmentsInPosition(posIdxF, component2.Data.BasePet.career);
				jsonData2["eids"] = eidsFrom;
			}
			if (to.curTarget != null)
			{
				eidsTo = EquipMostPowerfulEquipmentsInPosition(posIdxT, component3.Data.BasePet.career);
				jsonData3["eids"] = eidsTo;
			}
		}
		if (posIdxF != -1)
		{
			jsonData[posIdxF.ToString()] = jsonData2;
		}
		if (posIdxT != -1)
		{
			jsonData[posIdxT.ToString()] = jsonData3;
		}
		SocketController.api("Pet.SetFormation", jsonData, delegate
		{
			CancelMask();
			if (from.curTarget != null)
			{
				GameObject gameObject = ObjectPoolManager.Spawn(preEffRoleSet, from.transform, Vector3.zero, Vector3.one, 3f);
				gameObject.transform.rotation = from.transform.rotation;
			}
			if (to.curTarget != null)
			{
				GameObject gameObject2 = ObjectPoolManager.Spawn(preEffRoleSet, to.transform, Vector3.zero, Vector3.one, 3f);
				gameObject2.transform.rotation = to.transform.rotation;
			}
			if (posIdxF == position || posIdxT == position)
			{
				UpdateUIEquipOnCurrentPosition();
			}
			Reload();
		});
		UpdateUIDragReminders();
		MasterAudio.PlaySound("TurnRole");
	}

	/// <summary>
	/// Opens the upgrade view for the clicked model. Tutorial gating can block this. Only the
	/// ContainerMiddle path passes UpdateRedMessage.
	/// </summary>
	private void OnClickFollowObj(FollowObjRes res)
	{
		HeroModel component = res.GetComponent<HeroModel>();
		if (!TeachStepManage.TeachCanClick(component.Data.IsRole()))
		{
			return;
		}
		if (component.Data.IsRole())
		{
			WeakTip.NextStep("clickHero");
		}
		else
		{
			WeakTip.NextStep("XXOOa");
		}
		if (MainController.ContainerMiddle != null)
		{
			UIViewSwitcher.LoadToState(MainController.ContainerMiddle.transform, "HeroUpgrade", ViewState.Show, component.Data, true, false, false, UpdateRedMessage);
		}
		else
		{
			UIViewSwitcher.LoadToState(thisT.parent, "HeroUpgrade", ViewState.Show, component.Data);
		}
		MasterAudio.PlaySound("Click");
	}

	/// <summary>
	/// Refreshes all red messages once the opened view enters state 1.
	/// </summary>
	private void UpdateRedMessage(GameObject go)
	{
		UIView componment = go.GetComponent<UIView>();
		componment.stateTransform[1].callAfterEnterState.AddListener(delegate
		{
			DataPort.redMessage.UpdateMessageByName("all", null);
		});
	}

	/// <summary>
	/// Removes the first slotted model holding this pet, then stops searching.
	/// </summary>
	public void OnRemoveFollowObjWithUserPet(User_pet uPet)
	{
		for (int i = 0; i < followTargets.Length; i++)
		{
			if (followTargets[i].curRes == null)
			{
				continue;
			}
			HeroModel component = followTargets[i].curRes.GetComponent<HeroModel>();
			if (component.Data == uPet)
			{
				followTargets[i].curRes.RemovefromTarget();
				break;
			}
		}
	}

	/// <summary>
	/// Target 0 has no reminder. dragReminders[i - 1] belongs to followTargets[i] and shows while
	/// that slot is empty.
	/// </summary>
	private void UpdateUIDragReminders()
	{
		for (int i = 1; i < followTargets.Length; i++)
		{
			dragReminders[i - 1].SetActive(followTargets[i].curRes == null);
		}
	}

	private void UpdateUIClearEquipOnCurrentPosition()
	{
		foreach (CommonCell commonCell in commonCells)
		{
			commonCell.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Rebuilds the panel for `position`. redDots[0] turns on if any worn item's lv is below twice
	/// the role's lv; for example, with role lv 15 the cap is 30, so an item at lv 28 lights it.
	/// </summary>
	public void UpdateUIEquipOnCurrentPosition()
	{
		UpdateUIClearEquipOnCurrentPosition();
		bool value = true;
		List<User_equip> userEquipList = DataPort.equip.GetUserEquipList(position);
		// The master button needs a full set of 6 worn items.
		if (userEquipList.Count < 6)
		{
			value = false;
		}
		if (position != 1)
		{
			WeakTip.NextStep("XXOOa");
		}
		int equipLvCap = DataPort.user.Role.lv * 2;
		bool active = false;
		foreach (User_equip item in userEquipList)
		{
			Base_equip baseEquip = item.BaseEquip;
			if (item.lv < equipLvCap)
			{
				active = true;
			}
			// The cell is chosen by the item's type, so type 3 fills commonCells[2].
			CommonCell commonCell = commonCells[baseEquip.type - 1];
			commonCell.gameObject.SetActive(true);
			commonCell.Data = new CommonCellData(item);
		}
		redDots[0].SetActive(active);
		bool active2 = false;
		// With no model in the shown slot, the curPosEids arrays keep their old values and
		// redDots[1] stays off.
		if (followTargets[position - 1].curRes != null)
		{
			User_pet data = followTargets[position - 1].curRes.GetComponent<HeroModel>().Data;
			int career = data.BasePet.career;
			for (int i = 0; i < 6; i++)
			{
				User_equip mostPowerfulEquip = DataPort.equip.GetMostPowerfulEquip(career, i + 1);
				// The worn item is read back from the cell just filled above.
				User_equip user_equip = commonCells[i].gameObject.activeSelf ? (commonCells[i].Data.originData as User_equip) : null;
				if (mostPowerfulEquip != null)
				{
					if (user_equip != null)
					{
						// A strictly higher SortOrder wins, and a tie keeps the worn item.
						// Example: worn 40 and best 55 puts the best id in Most and lights the
						// dot.
						if (mostPowerfulEquip.SortOrder > user_equip.SortOrder)
						{
							active2 = true;
							curPosEidsMost[i] = mostPowerfulEquip.id;
						}
						else
						{
							curPosEidsMost[i] = user_equip.id;
						}
						curPosEidsOri[i] = user_equip.id;
					}
					else
					{
						// An empty type with an available item always lights the dot.
						active2 = true;
						curPosEidsMost[i] = mostPowerfulEquip.id;
						curPosEidsOri[i] = 0;
					}
				}
				else if (user_equip != null)
				{
					curPosEidsMost[i] = user_equip.id;
					curPosEidsOri[i] = user_equip.id;
				}
				else
				{
					curPosEidsMost[i] = 0;
					curPosEidsOri[i] = 0;
				}
			}
		}
		redDots[1].SetActive(active2);
		SetEquipMaseterButton(value);
		UpdateRecommonedEquipByPosition(position);
	}

	/// <summary>
	/// The button shows only at user level 7 or above with a full set.
	/// </summary>
	private void SetEquipMaseterButton(bool value)
	{
		if (DataPort.user.GetUser().lv >= 7 && value)
		{
			btnEquipMaster.SetActive(true);
		}
		else
		{
			btnEquipMaster.SetActive(false);
		}
	}

	/// <summary>
	/// The parameter shadows the field. Every node is hidden, then for the NORMAL formation pet in
	/// that slot each of the 6 loop values (j + 1) is checked. A match moves its node to the last
	/// sibling, so it draws on top, and shows it.
	/// </summary>
	private void UpdateRecommonedEquipByPosition(int position)
	{
		GameObject[] redEquipNode = RedEquipNode;
		foreach (GameObject gameObject in redEquipNode)
		{
			gameObject.SetActive(false);
		}
		User_pet user_pet = DataPort.pet.GetUserPetsInPosition(FormationType.NORMAL).Find((User_pet d) => d.position == position);
		if (user_pet != null)
		{
			int career = user_pet.BasePet.career;
			for (int j = 0; j < 6; j++)
			{
				int lv = j + 1;
				List<User_equip> userEqlipListOrderByFightPower = DataPort.equip.GetUserEqlipListOrderByFightPower(career, lv, true);
				if (CommonAPI.GetRecommonBaseEquip(userEqlipListOrderByFightPower, career, lv, position) != null)
				{
					GameObject obj = RedEquipNode[lv - 1];
					obj.transform.SetSiblingIndex(obj.transform.parent.childCount - 1);
					RedEquipNode[lv - 1].SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Runs on the pet data port's fight power event.
	/// </summary>
	private void UpdateUIUserFightPower()
	{
		txtFightPower.text = User_pet.UserFightPower.ToString();
	}

	/// <summary>
	/// Changes local data only by setting each item's position to 0. The server learns the new
	/// equipment through the eids sent with SetFormation.
	/// </summary>
	private void UnequipAllEquipmentsInPosition(int posIdx)
	{
		List<User_equip> userEquipList = DataPort.equip.GetUserEquipList(posIdx);
		foreach (User_equip item in userEquipList)
		{
			item.position = 0;
		}
	}

	/// <summary>
	/// Builds a comma list of the best item id per type 1 to 6, returning empty if the slot has no
	/// model. Example: ids 7 and 9 give ",7,9", which Substring turns into "7,9".
	/// </summary>
	private string EquipMostPowerfulEquipmentsInPosition(int posIdx, int career)
	{
		string text = string.Empty;
		FollowObjTarget followObjTarget = followTargets[posIdx - 1];
		if (followObjTarget.curRes != null)
		{
			for (int i = 0; i < 6; i++)
			{
				User_equip mostPowerfulEquip = DataPort.equip.GetMostPowerfulEquip(career, i + 1);
				if (mostPowerfulEquip != null)
				{
					text = text + "," + mostPowerfulEquip.id;
				}
			}
		}
		if (text.Length > 0)
		{
			text = text.Substring(1);
		}
		return text;
	}

	/// <summary>
	/// Sends every non-zero Most id, including items already worn. The effect loop compares Most
	/// with Ori before UpdateUIEquipOnCurrentPosition overwrites both arrays, so that order
	/// matters.
	/// </summary>
	public void OnOneKeyEquipClick()
	{
		if (!redDots[1].activeSelf)
		{
			DataPort.tip.ViewSys(LanguageKit.GetLabel("没有更高战力的装备"));
			return;
		}
		string text = string.Empty;
		for (int i = 0; i < 6; i++)
		{
			if (curPosEidsMost[i] != 0)
			{
				text = text + "," + curPosEidsMost[i];
			}
		}
		if (text.Length > 0)
		{
			text = text.Substring(1);
			JsonData jsonData = new JsonData();
			jsonData.SetJsonType(JsonType.Object);
			jsonData["position"] = position;
			jsonData["eids"] = text;
			SocketController.api("Equip.equip", jsonData, delegate
			{
				MasterAudio.PlaySound("OneKeyEquip");
				for (int j = 0; j < 6; j++)
				{
					if (curPosEidsMost[j] != curPosEidsOri[j])
					{
						GameObject gameObject = ObjectPoolManager.Spawn(preEffOnEquip[1]);
						gameObject.transform.parent = equipsTrans[j];
						gameObject.transform.localPosition = Vector3.zero;
						gameObject.transform.localScale = Vector3.one;
						gameObject.AddComponent<ObjectDestroyInPool>().delayTime = 1.67f;
					}
				}
				Teach.StepNext(14);
				UpdateUIEquipOnCurrentPosition();
				DataPort.redMessage.UpdateMessageByName("all", null);
			});
		}
		else
		{
			DataPort.tip.ViewSys(LanguageKit.GetLabel("没有更高战力的装备"));
		}
	}

	/// <summary>
	/// Estimates the cost on copies, leaving the real items untouched. Each round raises the
	/// lowest-level copy by one, stopping when it reaches twice the role's lv or when gold would
	/// fall to zero or below.
	/// </summary>
	public void OnOneKeyUpgradeClick()
	{
		if (!redDots[0].activeSelf)
		{
			DataPort.tip.ViewSys(LanguageKit.GetLabel("没有可以升级的装备"));
			return;
		}
		List<User_equip> uEquips = new List<User_equip>();
		List<User_equip> trialEquips = new List<User_equip>();
		for (int i = 0; i < commonCells.Count; i++)
		{
			if (commonCells[i].gameObject.activeSelf)
			{
				User_equip user_equip = commonCells[i].Data.originData as User_equip;
				uEquips.Add(user_equip);
				trialEquips.Add(user_equip.Copy());
			}
		}
		List<User_equip> equipCopies = new List<User_equip>();
		bool isMaster = false;
		List<User_equip> orgEquip = DataPort.equip.GetUserEquipList(position);
		int oldStrengthenLv = 0;
		int lv = DataPort.user.GetUser().lv;
		// Master tracking applies only with 6 worn items and the feature open. The lowest
		// strengthen level is divided by a config value into a tier; for example, 23 / 5 gives 4.
		if (orgEquip.Count == 6 && DataPort.equipMaster.IsLvOpen(lv))
		{
			isMaster = true;
			oldStrengthenLv = DataPort.equipMaster.GetLowStrengthenEquipLv(orgEquip, lv) / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 1);
			if (oldStrengthenLv == -1)
			{
				isMaster = false;
			}
			foreach (User_equip item in orgEquip)
			{
				equipCopies.Add(item.Copy());
			}
		}
		// With no shown items there is nothing to upgrade.
		if (trialEquips.Count <= 0)
		{
			return;
		}
		long totalCost = 0L;
		long goldLeft = DataPort.user.data.gold;
		int equipLvCap = DataPort.user.Role.lv * 2;
		while (true)
		{
			trialEquips.Sort((User_equip x, User_equip y) => x.lv.CompareTo(y.lv));
			User_equip lowest = trialEquips[0];
			if (lowest.lv >= equipLvCap)
			{
				break;
			}
			Base_equip_lv first = Singleton<DataPort>.Instance.DBH.SelectFirstDB<Base_equip_lv>("base_equip_lv", "`quality`=" + lowest.BaseEquip.quality, string.Empty);
			// Cost is coin * coe^lv, truncated. Example: coin 100, coe 1.1 and lv 10 give 259.37,
			// so 259.
			int cost = (int)(first.coin * Mathf.Pow(first.coe, lowest.lv));
			if (goldLeft - cost <= 0)
			{
				break;
			}
			lowest.lv++;
			goldLeft -= cost;
			totalCost += cost;
		}
		// A total of 0 means not even the first step was affordable.
		if (totalCost == 0)
		{
			DataPort.tip.ViewSys(LanguageKit.GetLabel("金币不足"));
		}
		else
		{
			// Only the total is an estimate. The request sends the ids of all shown items, and the
			// reply decides the real result.
			DataPort.tip.ViewAnswer(string.Format(LanguageKit.GetLabel("强化将花费{0}金币，是否继续？"), totalCost), delegate
			{
				JsonData jsonData = new JsonData();
				Property propPre = new Property();
				string ids = string.Empty;
				foreach (User_equip uEquip in uEquips)
				{
					ids = ids + "," + uEquip.id;
					// The before-upgrade property sum is taken here. The matching sum after the
					// reply is built from the same objects for the result view.
					propPre += uEquip.Property;
				}
				ids = ids.Substring(1);
				jsonData["ids"] = ids;
				SocketController.api("Equip.AllEquipLvUp", jsonData, delegate(JsonData j)
				{
					MasterAudio.PlaySound("EquipUpgrade");
					for (int k = 0; k < commonCells.Count; k++)
					{
						if (commonCells[k].gameObject.activeSelf)
						{
							GameObject gameObject = ObjectPoolManager.Spawn(preEffOnEquip[0]);
							gameObject.transform.parent = equipsTrans[k];
							gameObject.transform.localPosition = Vector3.zero;
							gameObject.transform.localScale = Vector3.one;
							gameObject.AddComponent<ObjectDestroyInPool>().delayTime = 5f;
						}
					}
					UpdateUIEquipOnCurrentPosition();
					Property property = new Property();
					foreach (User_equip uEquip2 in uEquips)
					{
						ids = ids + "," + uEquip2.id;
						property += uEquip2.Property;
					}
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					dictionary["property"] = property;
					dictionary["property_pre"] = propPre;
					dictionary["json"] = j;
					// Master keys are added only when the tier, recomputed at the current user
					// level, has risen.
					if (isMaster)
					{
						int lowStrengthenEquipLv = DataPort.equipMaster.GetLowStrengthenEquipLv(orgEquip, DataPort.user.GetUser().lv);
						if (oldStrengthenLv != -1 && lowStrengthenEquipLv != -1)
						{
							// Here oldStrengthenLv is already a tier, so it is compared with the
							// new tier as it is.
							int oldMasterLv = oldStrengthenLv;
							int newMasterLv = lowStrengthenEquipLv / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 1);
							if (newMasterLv - oldMasterLv > 0)
							{
								dictionary["master_type"] = 0;
								dictionary["career"] = uEquips[0].BaseEquip.career;
								dictionary["equipMaster_oldLv"] = oldMasterLv;
								dictionary["equipMaster_newLv"] = newMasterLv;
							}
						}
					}
					UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "EquipUpLvOneKeySucceed", ViewState.Show, dictionary);
					MasterAudio.PlaySound("Click2");
				});
			});
		}
	}

	/// <summary>
	/// Opens the upgrade view for the clicked item. The panel refreshes when that view enters state
	/// 1.
	/// </summary>
	private void OnCommonCellClick(CommonCell c)
	{
		User_equip data = c.Data.originData as User_equip;
		System.Action<GameObject> callback = delegate(GameObject o)
		{
			UIView componment = o.GetComponent<UIView>();
			componment.stateTransform[1].callAfterEnterState.AddListener(UpdateUIEquipOnCurrentPosition);
		};
		if (MainController.ContainerMiddle != null)
		{
			UIViewSwitcher.LoadToState(MainController.ContainerMiddle.transform, "EquipUpgrade", ViewState.Show, data, true, true, false, callback);
		}
		else
		{
			UIViewSwitcher.LoadToState(thisT.parent, "EquipUpgrade", ViewState.Show, data, true, true, false, callback);
		}
		Teach.StepNext(16);
	}

	/// <summary>
	/// An empty hole opens the item list filtered by slot, career and type. Nothing happens if the
	/// shown slot has no model.
	/// </summary>
	public void OnVoidEquipHoleClick(int type)
	{
		FollowObjTarget followObjTarget = followTargets[position - 1];
		if (followObjTarget.curRes == null)
		{
			return;
		}
		HeroModel component = followObjTarget.curRes.GetComponent<HeroModel>();
		User_pet data = component.Data;
		System.Action<GameObject> callback = delegate(GameObject o)
		{
			UIView componment = o.GetComponent<UIView>();
			componment.stateTransform[1].callAfterEnterState.AddListener(UpdateUIEquipOnCurrentPosition);
		};
		Dictionary<string, int> args = new Dictionary<string, int>
		{
			{
				"position",
				position
			},
			{
				"career",
				data.BasePet.career
			},
			{
				"type",
				type
			}
		};
		if (MainController.ContainerMiddle != null)
		{
			UIViewSwitcher.LoadToState(MainController.ContainerMiddle.transform, "EquipList", ViewState.Show, args, true, true, false, callback);
		}
		else
		{
			UIViewSwitcher.LoadToState(thisT.parent, "EquipList", ViewState.Show, args, true, true, false, callback);
		}
	}

	public void OnClickBtnBag()
	{
		MainController.OpenUI("Bag");
	}

	/// <summary>
	/// Stops any pending timeout coroutine while closing.
	/// </summary>
	public void OnClickBtnClose()
	{
		MainController.CloseUI("Hero");
		Teach.StepNext(13);
		CancelWaitServerCallBack();
	}

	/// <summary>
	/// Drags from a cell are not blocked by the table view. Card clicks open the upgrade view
	/// except during the tutorial.
	/// </summary>
	protected override void OnNewCell(RectTransform cell, int i)
	{
		cell.GetComponent<FollowObjDrag>().objNotBlock = tbView.gameObject;
		HeroCardPitch component = cell.GetComponent<HeroCardPitch>();
		component.card.onClickHeroCard = delegate(HeroCard c)
		{
			WeakTip.NextStep("XXOOa");
			if (!TeachStepManage.IsTeach())
			{
				if (MainController.ContainerMiddle != null)
				{
					UIViewSwitcher.LoadToState(MainController.ContainerMiddle.transform, "HeroUpgrade", ViewState.Show, c.UserPet, true, false, false, null);
				}
				else
				{
					UIViewSwitcher.LoadToState(thisT.parent, "HeroUpgrade", ViewState.Show, c.UserPet);
				}
			}
		};
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		User_pet data = dataList[i];
		HeroCardPitch component = cell.GetComponent<HeroCardPitch>();
		component.Data = data;
	}

	/// <summary>
	/// A drag counts only when channel 1 is idle and the tutorial is off. Moving lastPos off the
	/// sentinel enables OnDrag.
	/// </summary>
	public void OnBeginDrag(PointerEventData eventData)
	{
		if (!FollowObjVo.IsProcessing(1) && !TeachStepManage.IsTeach())
		{
			lastPos = Input.mousePosition;
			rotTotalZ = 0f;
			MasterAudio.PlaySound("Paging");
		}
	}

	/// <summary>
	/// Projects the previous and current pointer onto the panel plane and flattens y. It then
	/// measures the unsigned angle around the spinner, takes its sign from the x of the difference
	/// and adds it to the spinner's z.
	/// </summary>
	public void OnDrag(PointerEventData eventData)
	{
		if (lastPos.Equals(new Vector3(9999f, 9999f, 9999f)) || TeachStepManage.IsTeach())
		{
			return;
		}
		Vector3 mousePosition = Input.mousePosition;
		RectTransformUtility.ScreenPointToWorldPointInRectangle(thisT as RectTransform, lastPos, UIController.instance.cameraUI, out lastPos);
		RectTransformUtility.ScreenPointToWorldPointInRectangle(thisT as RectTransform, mousePosition, UIController.instance.cameraUI, out mousePosition);
		lastPos.y = 0f;
		mousePosition.y = 0f;
		Vector3 position = spinner.position;
		Vector3 from = mousePosition - position;
		Vector3 to = lastPos - position;
		float angle = Vector3.Angle(from, to);
		if ((from - to).x < 0f)
		{
			angle = 0f - angle;
		}
		rotTotalZ += angle;
		spinner.AddEulerAnglesZ(angle);
		// Stored as a raw screen point, because the next call converts it again.
		lastPos = Input.mousePosition;
	}

	/// <summary>
	/// Snaps to the edge of the 120 degree sector holding the current z, in the drag's direction.
	/// Example: z 150 with a positive total goes to 240; with a negative total it goes to 120.
	/// </summary>
	public void OnEndDrag(PointerEventData eventData)
	{
		lastPos = new Vector3(9999f, 9999f, 9999f);
		if (!TeachStepManage.IsTeach() && rotTotalZ != 0f)
		{
			float z = spinner.eulerAngles.z;
			if (z >= 0f && z < 120f)
			{
				rotTarZ = ((rotTotalZ > 0f) ? 120 : 0);
			}
			else if (z >= 120f && z < 240f)
			{
				rotTarZ = ((rotTotalZ > 0f) ? 240 : 120);
			}
			else
			{
				rotTarZ = ((rotTotalZ > 0f) ? 360 : 240);
			}
			MasterAudio.PlaySound("Paging");
			rotTotalZ = 0f;
		}
	}

	/// <summary>
	/// Going below page 0 jumps the spinner to 359 and targets 240, so it eases backward through
	/// 300 instead of forward from 0. Going above 3 wraps to 1 (120).
	/// </summary>
	public void OnClickChangePage(int value)
	{
		int newPosition = currentPosition + value;
		if (newPosition < 0)
		{
			Vector3 eulerAngles = spinner.eulerAngles;
			eulerAngles.z = 359f;
			spinner.eulerAngles = eulerAngles;
			newPosition = 2;
		}
		else if (newPosition > 3)
		{
			newPosition = 1;
		}
		rotTarZ = pos[newPosition];
		MasterAudio.PlaySound("Paging");
	}

	/// <summary>
	/// Each frame moves z by (target - z) * 10 * deltaTime. Example: z 100, target 120 and dt 0.02
	/// give 104. Within 1 degree it snaps, and any target other than 120 or 240 means slot 1.
	/// </summary>
	private void Update()
	{
		if (rotTarZ > -1f)
		{
			if (Mathf.Abs(spinner.eulerAngles.z - rotTarZ) <= 1f)
			{
				if (rotTarZ == 120f)
				{
					position = 2;
					currentPosition = 1;
				}
				else if (rotTarZ == 240f)
				{
					position = 3;
					currentPosition = 2;
				}
				else
				{
					position = 1;
					currentPosition = 0;
				}
				UpdateUIEquipOnCurrentPosition();
				spinner.SetEulerAnglesZ(rotTarZ);
				rotTarZ = -1f;
			}
			else
			{
				float z = spinner.eulerAngles.z;
				spinner.SetEulerAnglesZ((rotTarZ - z) * 10f * Time.deltaTime + z);
			}
		}
	}

	/// <summary>
	/// Hides the scene while this view is shown and shows it again before leaving.
	/// </summary>
	public void CallShowBeforeEnterState()
	{
		ControllerScene.instance.setShowHideScene(false);
	}

	/// <summary>
	/// Refreshes the bag red messages once the view has entered.
	/// </summary>
	public void CallShowAfterEnterState()
	{
		DataPort.redMessage.UpdateMessageByName("role/bag/card", null);
		DataPort.redMessage.UpdateMessageByName("role/bag/material", null);
		DataPort.redMessage.UpdateMessageByName("role/bag", null);
	}

	public void CallShowBeforeLeaveState()
	{
		ControllerScene.instance.setShowHideScene(true);
	}

	/// <summary>
	/// Opens the master view with the shown slot's item list.
	/// </summary>
	public void OnClickOpenEquipMaster()
	{
		List<User_equip> userEquipList = DataPort.equip.GetUserEquipList(position);
		UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "EquipMaster", ViewState.Show, userEquipList);
	}
}
