/*
 * Renders one personal science entry and gates its upgrade. UpdateUI loads the base row by
 * Data.sort and the level rows for Data.lv and Data.lv+1, and fills the current effects into the
 * info template. It then shows either the next level's gains and costs or, when no next row
 * exists, zero costs and a disabled button. OnClickBtn checks the parsed costs against the
 * player's gold and strength before handing the science's sort and icon position to OnClickBtnAct.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
public class GuildSciencePersonalCell : UIDataController<GuildSciencePersonalCellVo> {
	
	[SerializeField]
	private Image img_icon;
	[SerializeField]
	private Text txt_name;
	[SerializeField]
	private Text txt_prop;
	[SerializeField]
	private Text txt_info;
	[SerializeField]
	private Text txt_cost_coin;
	[SerializeField]
	private Text txt_cost_strength;
	[SerializeField]
	private Button button_confirm;
	[SerializeField]
	private Text txt_lv;

	//下一级属性
	private Base_science_person_lv bspLvNext;
	private Base_science_person bsp;

	public Action<int,Vector3> OnClickBtnAct;

	/// <summary>
	/// Filled while parsing the next level's cost in UpdateUI and read by OnClickBtn.
	/// </summary>
	private int cost_strengthen = 0;
	private int cost_coin = 0;
	
	private void InitData()
	{
		txt_cost_coin.text = "X0";
		txt_cost_strength.text = "X0";
		txt_info.text = string.Empty;
		txt_prop.text = string.Empty;
	}

	public override void UpdateUI ()
	{
		base.UpdateUI ();
		InitData();
		Property propLv=null;
		Property propLvNext=null;
		txt_lv.text = "Lv" + Data.lv;
		bsp = Singleton.Instance.DBH.SelectFirstDB<Base_science_person>(DBKEY_ST.BASE_SCIENCE_PERSON, "sort=" + Data.sort);
		img_icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/science",bsp.urlPic);
		txt_name.text = bsp.name;
		//当前属性的获取
		Base_science_person_lv personLvForCurrent = Singleton.Instance.DBH.SelectFirstDB<Base_science_person_lv>(DBKEY_ST.BASE_SCIENCE_PERSON_LV, "lv=" + Data.lv);
		bspLvNext = Singleton.Instance.DBH.SelectFirstDB<Base_science_person_lv>(DBKEY_ST.BASE_SCIENCE_PERSON_LV,"lv="+(Data.lv+1));
		//取属性
		string dataProp1 = personLvForCurrent.propertyData(bsp.sort,0);
		if(dataProp1 != string.Empty)
		{
			propLv = new Property();
			propLv.InitValueFromJson(dataProp1);
		}
		string dataProp2 = personLvForCurrent.propertyData(bsp.sort,1);
		if(dataProp2 != string.Empty)
		{	
			propLvNext = new Property();
			propLvNext.InitValueFromJson(dataProp2,"%",true);
		}
		// The two results replace #pa# and #pm# in the science's info template.
		txt_prop.text = formatString(bsp.info,
							(propLv != null ? propLv.ToStringArray(":+",false).ToString(" ") : string.Empty),
							(propLvNext != null ? propLvNext.ToStringArray(":+").ToString(" ") : string.Empty));

		if(bspLvNext != null)
		{
			//根据下级的参数生成升级条件
			string dataPropNext1 = bspLvNext.propertyData(bsp.sort,0);
			dataProp2 = bspLvNext.propertyData(bsp.sort,1);
			User_guild guild = DataPort.guild.userGuild;
			// If the guild is below the next row's required level, the requirement is shown and
			// the button is disabled and greyed in place of the gains.
			if(guild.lv < bspLvNext.guildLv)
			{
				txt_info.text = Language.Get(L.LanguageKeyScienceGuildscienceNextLvGuildLv,bspLvNext.guildLv.ToString());
				button_confirm.enabled = false;
				Func.SetGrey(button_confirm.gameObject,true,true);
			}else{
				string t1 = string.Empty,t2 = string.Empty;
				if(dataPropNext1 != string.Empty)
				{
					Property p1 = new Property();
					p1.InitValueFromJson(dataPropNext1);
					Dictionary<string,string> dic = p1.ToDictionary();
					var arr = dic.Values;
					// Each value becomes "+value ", so values 10 and 5 give "+10 +5 "; the
					// percentage gains from slot 1 are appended after these.
					foreach(var v in arr)
					{
						t1 += "+" + v +" ";
					}
				}
				dataProp2 = bspLvNext.propertyData(bsp.sort,1);
				if(dataProp2 != string.Empty)
				{
					Property p1 = new Property();
					p1.InitValueFromJson(dataProp2,"%",true);
					Dictionary<string,string> dic = p1.ToDictionary(true);
					var arr = dic.Values;
					foreach(var v in arr)
					{
						t2 += "+" + v +" ";
					}
				}
				txt_info.text = Language.Get(L.LanguageKeyScienceGuildscienceNextLv,t1+t2);
				button_confirm.enabled=true;
				Func.SetGrey(button_confirm.gameObject,false,true);
			}
			//继续读取升级所需的资源消耗
			string[] costSet = bspLvNext.cost.ToArray(',');
			for(int i=0;i< costSet.Length;i++)
			{
				string[] s1 =  costSet[i].ToArray(':');
				string costType = s1[0];
				switch(costType)
				{
				case "strength":
					cost_strengthen = int.Parse(s1[1]);
					txt_cost_strength.text = "X"+cost_strengthen.ToString("N0");
					break;
				case "gold":
					cost_coin = int.Parse(s1[1]);
					txt_cost_coin.text = "X"+cost_coin.ToString("N0");
					break;
				}
			}
		}else{
			txt_cost_strength.text = "X0";
			txt_cost_coin.text = "X0";
			cost_strengthen = 0;
			cost_coin = 0;
			button_confirm.enabled = false;
			Func.SetGrey(button_confirm.gameObject,true,true);
			txt_info.text = string.Empty;
		}
	}
	
	private string formatString(string data, string spa = "", string spm = "")
	{
		string result = data;
		// A null template gives an empty string, so the label is never set to null.
		if (result != null)
		{
			result = result.Replace("#pa#", spa);
			result = result.Replace("#pm#", spm);
		}
		return result == null ? string.Empty : result;
	}
	
	public void OnClickBtn()
	{
		if(bspLvNext == null)
		{
			DataPort.tip.ViewSys(Language.Get(23181));
			return;
		}
		int costCoin = cost_coin;
		int costStrength = cost_strengthen;
		// Gold is checked before strength, so only one tip shows when both fall short.
		if(DataPort.user.GetUser().gold<costCoin)
		{
			DataPort.tip.ViewSys(Language.Get(12013));
			return;
		}
		if(DataPort.user.GetUser().strength < costStrength)
		{
			DataPort.tip.ViewSys(Language.Get(23182));
			return;
		}
		if(OnClickBtnAct != null)
		{
			// The owning list sends the upgrade request; this cell only checks costs.
			OnClickBtnAct(bsp.sort,img_icon.gameObject.transform.position);
		}
	}
}
