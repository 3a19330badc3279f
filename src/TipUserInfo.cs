using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Another player's card (玩家信息): name, power, captain and heroes. Opened with the player's data
/// (Chat.GetChatPlayerData's reply), or with the uid alone, when it asks for that data itself.
/// </summary>
public class TipUserInfo : MonoBehaviour
{
	[SerializeField] Text txtName;
	[SerializeField] Text txtFight;
	[SerializeField] Transform icon;
	[SerializeField] List<SocialInfoRole> pets;

	TipUserInfoVo vo;
	CommonCell commonCell;

	public void OnBeforeEnter()
	{
		vo = UIViewPipeline.Get(UIViewName.TIP_USERINFO) as TipUserInfoVo;
		if (vo.data != null)
		{
			ShowData(vo.data);
			return;
		}
		JsonData d = new JsonData();
		d["ouid"] = vo.uid;
		SocketController.api("Chat.GetChatPlayerData", d, ShowData, true);
	}

	void ShowData(JsonData data)
	{
		if (data.Keys.Contains("noPlayer"))
		{
			OnClickClose();
			return;
		}
		txtName.text = data["name"].ToString();
		// a power the opener knew (-1: none) goes before the one sent
		txtFight.text = vo.fight != -1 ? vo.fight.ToString() : data["fight"].ToString();
		Base_pet captain = DataPort.pet.SelectFirstBase(int.Parse(data["captain"].ToString()));
		if (commonCell == null)
		{
			commonCell = CommonCell.Create(icon);
		}
		CommonCellData cellData = new CommonCellData(captain, 0);
		cellData.lv = int.Parse(data["lv"].ToString());
		commonCell.Data = cellData;
		for (int i = 0; i < pets.Count; i++)
		{
			bool has = i < data["pets"].Count;
			pets[i].gameObject.SetActive(has);
			if (has)
			{
				User_pet pet = new User_pet();
				pet.pid = (int)data["pets"][i]["pid"];
				pet.grow = (int)data["pets"][i]["grow"];
				pet.lv = (int)data["pets"][i]["lv"];
				pets[i].Data = pet;
			}
		}
	}

	public void OnClickClose()
	{
		MainController.CloseUI(UIViewName.TIP_USERINFO);
	}

	void OnDestroy()
	{
		if (commonCell != null)
		{
			commonCell.Clear();
		}
		commonCell = null;
	}
}
