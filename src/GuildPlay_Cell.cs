/*
 * One guild activity entry whose serialized type decides both its labels and where a click leads.
 * Awake fills the labels, and for the fight entry it may also hide or grey the entry based on
 * server config and the guild's level. A click opens the matching guild sub-view and then closes
 * the activity view through GuildPlay.instance, so a GuildPlay must have run Start first.
 */
using System;
using LitJson;
using UnityEngine;

public class GuildPlay_Cell : MonoBehaviour, IGuildPlay_Cell
{
	[SerializeField] private LanguageLabel txt_Num;
	[SerializeField] private LanguageLabel txt_info;
	[SerializeField] private GuildPlayType type;

	void Awake ()
	{
		setData();
	}

	public int openLv()
	{
		int lv = 0;
		switch (type)
		{
			case GuildPlayType.Guess:
				break;
			case GuildPlayType.Boss:
				break;
			case GuildPlayType.Worship:
				break;
		}
		return lv;
	}

	void onChangeValue()
	{
		setData();
	}

	void setData()
	{
		onUpdataUI();
	}

	public void onUpdataUI()
	{
		txt_Num.text = string.Empty;
		string info = string.Empty;
		switch (type)
		{
			case GuildPlayType.Guess:
				info = Language.Get(23140);
				break;
			case GuildPlayType.Boss:
				info = Language.Get(23141);
				txt_Num.text = Language.Get(23142) + DataPort.guild.userGuildBoss.num;
				break;
			case GuildPlayType.Worship:
				info = Language.Get(23143);
				break;
			case GuildPlayType.Fight:
				// Config 0 shows the fight entry, but if the guild is below the fight opening
				// level the open-function row decides: beforState 3 hides the entry, 2 greys it,
				// other values leave it as is. Config -1 hides it whatever the level.
				if (DataPort.BaseInit.guildFight == 0)//一直显示
				{
					if (DataPort.guild.userGuild.lv < DataPort.guildFight.openLv)
					{
						Base_openFunc baseOpenFunc = Singleton.Instance.DBH.SelectFirstDB<Base_openFunc>("base_openfunc", "typeID=" + 30029 + " and enterType=" + 1);
						if (baseOpenFunc.beforState == 3)
						{
							gameObject.SetActive(false);
						}
						else if (baseOpenFunc.beforState == 2)
						{
							Func.SetGrey(gameObject, true);
						}
					}
				}
				else if (DataPort.BaseInit.guildFight == -1)
				{
					gameObject.SetActive(false);
				}
				info = Language.Get(23266);
				txt_Num.text = Language.Get(23267);
				break;
		}
		txt_info.text = info;
	}


	public void onClick()
	{
		switch (type)
		{
			case GuildPlayType.Guess:
				GuildMain.OpenUI("GameGuess");
				break;
			case GuildPlayType.Boss:
				GuildMain.OpenUI("GuildBoss");
				break;
			case GuildPlayType.Worship:
				// When the refresh-time check returns true, only a tip is shown and the activity
				// view stays open.
				if(DataPort.func.CheckRefreshTime("GuildManito") == true)
				{
					DataPort.tip.ViewSys(Language.Get(23058));
					return;
				}
				GuildMain.OpenUI("Manito");
				break;
			case GuildPlayType.Fight:
				GuildMain.OpenUI("GuildFightList");
				break;
		}
		GuildPlay.instance.OnClickClose();
	}

	public int openfuncID()
	{
		return 0;
	}

	void OnDestroy()
	{

	}
}
