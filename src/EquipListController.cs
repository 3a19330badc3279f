/*
 * Lists the equipment choices for one slot. The list holds the recommended base equipment, if
 * there is one, followed by owned equipment sorted by fight power. Equipped items can be hidden.
 * OnBeforeShow reads position, career and type from the pipeline before calling UpdateUI, because
 * both the list query and the equip request use them. The hide-equipped toggle is saved per user
 * in PlayerPrefs. Row clicks arrive in OnEquip, which equips owned items, or else synthesizes base
 * equipment or opens the ways to get it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;

public class EquipListController : DataListController<object>
{
	#region SerializeField
	[SerializeField]
	Toggle toggHideEquipped;
	#endregion

	#region Field
	private int position;
	private int career;
	private int type;
	#endregion

	protected override void Awake()
	{
		base.Awake();
		// A stored 0 means hide equipped items. PlayerPrefs returns 0 for a missing key, so hiding
		// is on by default.
		int show = PlayerPrefs.GetInt("Hero.EquipListFilter" + DataPort.user.data.uid);
		toggHideEquipped.isOn = show == 0;
		toggHideEquipped.onValueChanged.AddListener(OnFilterToggle);
	}

	protected override void OnBeforeShow()
	{
		base.OnBeforeShow ();
		// The pipeline data must be a Dictionary<string,int> holding the keys position, career and
		// type. A missing key throws.
		var data = GetPinelineData () as Dictionary<string, int>;
		position = data ["position"];
		career = data ["career"];
		type = data ["type"];
		WeakTip.NextStep("XXOOa",false);
		UpdateUI ();
	}

	/// <summary>
	/// Raises the filter toggle event.
	/// </summary>
	/// <param name="isOn">If set to <c>true</c> is on.</param>
	public void OnFilterToggle(bool isOn)
	{
		PlayerPrefs.SetInt("Hero.EquipListFilter" + DataPort.user.data.uid, isOn ? 0 : 1);
		UpdateUI();
	}

	protected override void OnNewCell(RectTransform cell, int i)
	{
		base.OnNewCell(cell, i);
		var controller = cell.GetComponent<EquipListCell>();
		// The handler is set once, when the row is created. OnUpdateCell only swaps the row's
		// Data.
		controller.onEquip = OnEquip;
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		base.OnUpdateCell(cell, i);
		var controller = cell.GetComponent<EquipListCell>();
		controller.Data = dataList[i];
	}

	/// <summary>
	/// Updates the user interface.
	/// </summary>
	private void UpdateUI()
	{
		if (dataList != null) {
			dataList.Clear ();
		} else {
			dataList = new List<object> ();
		}

		List<User_equip> userEquips = DataPort.equip.GetUserEqlipListOrderByFightPower(career, type ,true);
		// The recommendation is added first, at index 0, before filtering, so the toggle never
		// hides it.
		Base_equip baseEquip = CommonAPI.GetRecommonBaseEquip (userEquips, career, type, position);
		if (baseEquip != null) {
			dataList.Add (baseEquip);
		}
		// When the toggle is on, only unworn equipment (position 0) is kept.
		userEquips = userEquips.FindAll (d => (!toggHideEquipped.isOn ? true : d.position == 0));
		foreach (User_equip equip  in userEquips) {
			dataList.Add (equip);
		}
		Reload();
	}

	/// <summary>
	/// 穿戴动作
	/// </summary>
	/// <param name="c">Cell</param>
	private void OnEquip(EquipListCell c)
	{
		if (c.Data.GetType () == typeof(User_equip)) {
			JsonData j_send = new JsonData();
			j_send.SetJsonType(JsonType.Object);
			j_send["position"] = position;
			j_send["eids"] = (c.Data as User_equip).id;
			// The request sends the slot and the equipment id. On reply the game plays a sound and
			// switches the view state named after this object.
			SocketController.api("Equip.equip",j_send, delegate(JsonData j_receive) {
                DarkTonic.MasterAudio.MasterAudio.PlaySound("OneKeyEquip");
                UIViewSwitcher.SetState (name);
				// The listener is removed before being added on every successful equip, so repeated
				// equips do not stack AddEquipEff calls.
				GetComponent<UIView>().stateTransform[1].callAfterEnterState.RemoveListener(this.AddEquipEff);
				GetComponent<UIView>().stateTransform[1].callAfterEnterState.AddListener(this.AddEquipEff);
			}, true);
		}
		// 可以获得的装备：专属合成或者碎片合成装备
		else if (c.Data.GetType () == typeof(Base_equip)) {
			Base_equip baseEquip = c.Data as Base_equip;
			string[] material = baseEquip.compose.ToArray(':', true, true);
			int materialNeedNum = Convert.ToInt32 (material [1]);
			string baseMaterialStr = material [0];
			int iid = Convert.ToInt32(material [0].Substring (2));

			if (baseMaterialStr.IndexOf ("i_") != -1) {
				Base_item baseItemData = Singleton.Instance.DBH.SelectFirstDB<Base_item> ("base_item", "id=" + material [0].Substring (2), string.Empty);
				JsonData jsonPropertyData = JsonMapper.ToObject (baseItemData.property);
				User_item userItem = DataPort.item.GetAllUserBag ().Find (d => d.iid == iid);
				if (userItem != null) {
					//背包的材料数不足，界面跳转到对应功能
					if (userItem.num < (int)userItem.BaseItem.propertyData ["num"]) {
						DataPort.tip.ViewGetWayTo (baseEquip.compose);
						UIViewSwitcher.SetState (name);
					} 
					//材料数足够，发送合成协议
					else {
						JsonData j_send = new JsonData ();
						j_send ["iid"] = userItem.iid; 
						j_send ["position"] = position;
						SocketController.api ("Composite.SynthesisEquip", j_send, delegate(JsonData jSend) {
							DataPort.tip.ViewAwardList((string)jSend["addWards"]);
						},true);
					}
					// Returning here skips the fallback below. The fallback handles "e_" materials
					// and items that are not in the bag.
					return;
				}
			}
			DataPort.tip.ViewGetWayTo (baseEquip.compose);
			UIViewSwitcher.SetState (name);
		}
	}

	void AddEquipEff()
	{
		if (HeroEquipController.instance != null) {
			// This passes the slot type read in OnBeforeShow to the hero equipment view, if one
			// exists.
			HeroEquipController.instance.SetEffEquip (type);
		}
	}
}
