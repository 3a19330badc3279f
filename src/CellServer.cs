/*
 * Renders one server entry in a list. SetData stores the JSON record and shows its name, a
 * new-or-not status and a zone label built from "o", or from "id" when "o" is absent. When an
 * accounts map holds this server's id, it also shows a role icon and level. OnClick hands the
 * stored record to delegateOnSelect, which OnDestroy clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LitJson;

using UnityEngine;
using UnityEngine.UI;

public class CellServer : MonoBehaviour {

	[SerializeField] private Text txtName;
	[SerializeField] private Text txtZone;
	[SerializeField] private Text status1;
	[SerializeField] private Text status2;
	[SerializeField] private Image imgRole;
	[SerializeField] private Text txtRoleLv;
	[SerializeField] private Sprite[] sprRole;
	
	public JsonData data;

	public OnSelect delegateOnSelect = null;

	public delegate void OnSelect(JsonData data);

	public void SetData(JsonData _data, Dictionary<int, JsonData> _accounts = null) {
		data = _data;
		gameObject.SetActive(true);
		txtName.text = (string)data["name"];

		// The flag is compared as text, so a number 1 and a string "1" both mark the server as
		// new; a missing key falls to the else branch.
		if (((IDictionary)data).Contains("isNew") && (data["isNew"] + "").Equals("1")) {
			if(status1 != null)status1.gameObject.SetActive(true);
			if(status2 != null)status2.gameObject.SetActive(false);
		} else {
			if(status1 != null)status1.gameObject.SetActive(false);
			if(status2 != null)status2.gameObject.SetActive(true);
		}

		if (txtZone != null) txtZone.text = LanguageCoverData.GetCover(5, null);

		// Without a zone Text field the label is put in front of the name instead: for id 7 and no
		// "o", the name becomes "7" + cover 87 + " " + name.
		if (((IDictionary)data).Contains("o")) {
			if (txtZone != null) txtZone.text = data["o"] + LanguageCoverData.GetCover(87, null);
			else txtName.text = data["o"] + LanguageCoverData.GetCover(87, null)  + " " + txtName.text;
		} else {
			if (txtZone != null) txtZone.text = data["id"] + LanguageCoverData.GetCover(87, null);
			else txtName.text = data["id"] + LanguageCoverData.GetCover(87, null) + " " + txtName.text;
		}

		if(imgRole != null)imgRole.gameObject.SetActive(false);
		// Accounts are keyed by the numeric server id. A career of zero or less returns early,
		// which leaves the icon hidden and the level text unchanged.
		if(_accounts != null && _accounts.ContainsKey(int.Parse(data["id"].ToString()))) {
			int career = int.Parse(_accounts[int.Parse(data["id"].ToString())]["career"].ToString());
			if(career <= 0) return;
			if(imgRole != null)imgRole.gameObject.SetActive(true);
			int index = GetRole(career);
			// GetRole maps 1001 to sprite 0, 3000 to 1 and anything else to 0; an index past the
			// end of sprRole also falls back to 0.
			index = index >= sprRole.Length?0:index;
			if(imgRole != null)imgRole.sprite = sprRole[index];
			txtRoleLv.text = _accounts[int.Parse(data["id"].ToString())]["lv"].ToString();
		}
	}
	
	private int GetRole(int roleId)
	{
		int picID = 0;
		switch(roleId)
		{
		case 1001:
			picID = 0;
			break;
		case 3000:
			picID = 1;
			break;
		}
		return picID;
	}

	public void OnClick() {
		if (delegateOnSelect != null)
			delegateOnSelect(data);
	}

	private void OnDestroy() {
		delegateOnSelect = null;
	}
}
