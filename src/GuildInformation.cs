/*
 * Drives the guild information panel: on entry it clears every label, asks the server to open the
 * sign-in data, and rebuilds the whole panel from DataPort.guild in UpdateUI when the reply
 * arrives. The sign, reward-box and note-save requests each end by calling UpdateUI again, so the
 * screen is redrawn from guild data after each reply. UpdateUI and the note handlers share two
 * flags: isBlockChangeEvent stops edit detection while UpdateUI writes the note, and isShowSaveBtn
 * remembers across refreshes whether the save button should stay visible. The icon-change
 * subscription made on entry is removed in OnDestroy.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class GuildInformation : MonoBehaviour
{
	[SerializeField] private Text txtGuildName;
	[SerializeField] private Text txtGuildID;
	[SerializeField] private UISliderController uiSliderController;
	[SerializeField] private Text txtSliderExp;
	[SerializeField] private Text txtTodayExpInfo;
	[SerializeField] private InputField txtContent;
	[SerializeField] private Text txtTodaySignNum;
	[SerializeField] private Button btnChangeNote;
	[SerializeField] private Button btnSaveNote;
	[SerializeField] private Button btnChangeHead;
	[SerializeField] private Button btnSign;
	[SerializeField] private SliderBoxsController sliderBoxsController;
	[SerializeField] private Transform GuildIconCont;
	[SerializeField] private GameObject GuildIconRes;
	private Guild_IconCell img_icon;
	[SerializeField] private Text txtGuildScience;

	private Base_guild				baseGuild;
	private Base_guild_sign			baseGuildSign;
	/// <summary>
	/// Set by the first real edit in OnClickChange and cleared after a successful save, so a
	/// refresh in between keeps the save button showing.
	/// </summary>
	private bool 					isShowSaveBtn = false; // 显示保存按钮
	/// <summary>
	/// True until the first UpdateUI finishes, so no note change counts as an edit before then;
	/// UpdateUI sets it true while it assigns the note text and false at its end.
	/// </summary>
	private bool 					isBlockChangeEvent = true; // 阻断编辑触发的事件

	public void BeforeShowEnter()
	{
		txtGuildName.text = txtGuildID.text = txtSliderExp.text = txtTodayExpInfo.text = txtContent.text = txtTodaySignNum.text = string.Empty;
		var jd = new JsonData();
		// UpdateUI runs only in the reply callback, so the panel shows empty labels until the
		// server answers.
		SocketController.api("Guild.openSign",jd,(j)=>{
			UpdateUI();
		});
		//领取箱子的回调
		sliderBoxsController.OnClickCallback = OnClickCallback;
		//监听头像改变
		DataPort.guild.onChangedIcon += ChangeIcon;
	}

	/// <summary>
	/// Called by the reward-box slider with the chosen box index; any awards under the reply's
	/// addWards key are shown, and the panel is refreshed either way so the box state updates.
	/// </summary>
	private void OnClickCallback(int obj)
	{
		var jd = new JsonData();
		jd["index"]= obj;
		SocketController.api("Guild.AddAward",jd,(j)=>{
			//有奖励展示
			if(j.Keys.Contains("addWards"))
			{
				DataPort.tip.ViewAwardList(j["addWards"].ToString());
			}
			//刷新界面
			UpdateUI();
		});
	}

	private void UpdateUI()
	{
		// Blocks OnClickChange while txtContent.text is overwritten below; released at the end of
		// this method.
		isBlockChangeEvent = true;
		//公会科技的加成信息初始化
		txtGuildScience.text = Language.Get(23088) + DataPort.guild.userGuild.GetUserGuildScience(GuildScienceType.ATTEND).Count() + "%";
		// The level row is cached and reloaded only when the guild level differs from the cached
		// row's lv, so a level-up picks up the new exp caps.
		if(baseGuild == null || baseGuild.lv != DataPort.guild.userGuild.lv)
		{
			baseGuild = Singleton.Instance.DBH.SelectFirstDB<Base_guild>("base_guild", "lv = " + DataPort.guild.userGuild.lv);
		}

		if(baseGuildSign == null)
		{
			// The sign-in table is read once with a match-all condition and kept for the panel's
			// lifetime.
			baseGuildSign = Singleton.Instance.DBH.SelectFirstDB<Base_guild_sign>("base_guild_sign","1");
		}
		//赋值
		txtGuildName.text = DataPort.guild.userGuild.name  + " " + Language.Get(47) + DataPort.guild.userGuild.lv;
		txtGuildID.text = Language.Get(23089) + DataPort.guild.userGuild.id;
		// A zero exp cap shows "m" instead of a ratio; otherwise both sides use thousands
		// separators, e.g. 12345 of 20000 gives 12,345/20,000.
		txtSliderExp.text = baseGuild.exp == 0 ? "m" : DataPort.guild.userGuild.exp.ToString("N0") + "/" + baseGuild.exp.ToString("N0");
		float value = (float)DataPort.guild.userGuild.exp / (float)baseGuild.exp;
		// Clamped so exp above the cap still shows a full bar: 1500 of 1000 gives 1.5, drawn as 1.
		uiSliderController.fillAmount = value > 1 ? 1 : value;
		txtTodayExpInfo.text = Language.Get(23090, new string[]{ DataPort.guild.userGuild.todayExp + "/" + baseGuild.todayExp + ")" });
		txtContent.text = DataPort.guild.userGuild.note;
		// Edit controls start hidden and locked; only a member whose duty is 2 then gets the
		// change-note and change-icon buttons and an editable note.
		btnChangeNote.gameObject.SetActive(false);
		btnSaveNote.gameObject.SetActive(isShowSaveBtn);
		btnChangeHead.gameObject.SetActive(false);
		txtContent.interactable = false;
		var member = DataPort.guild.GetMyMember();
		if(member.duty == 2)
		{
			btnChangeNote.gameObject.SetActive(true);
			btnChangeHead.gameObject.SetActive(true);
			txtContent.interactable = true;
		}
		txtTodaySignNum.text = Language.Get(23091) + DataPort.guild.userGuild.signNum + "/" + DataPort.guild.userGuild.num;
		// Hands the box rewards and sign thresholds, this member's sign-award record and the
		// guild's current sign count to the reward-box slider.
		sliderBoxsController.SetData(baseGuildSign.award, baseGuildSign.signNum, member.signAward, DataPort.guild.userGuild.signNum);
		//创建image
		if(img_icon == null){
			img_icon = Instantiate(GuildIconRes).GetComponent<Guild_IconCell>();
			img_icon.transform.SetParent(GuildIconCont,false);
		}
		img_icon.setData(DataPort.guild.userGuild.iconid);
		//是否已签到
		Func.SetGrey(btnSign.gameObject, DataPort.guild.IsChectSignComplete(), true);
		UpdateRedMessage();
		isBlockChangeEvent = false;
	}

	/// <summary>
	/// Child paths are updated before "guild/info" and then "guild", going from leaf to root of the
	/// path hierarchy.
	/// </summary>
	private void UpdateRedMessage()
	{
		DataPort.redMessage.UpdateMessageByName("guild/info/sign");
		DataPort.redMessage.UpdateMessageByName("guild/info/box");
		DataPort.redMessage.UpdateMessageByName("guild/info");
		//这边自己刷新一下
		DataPort.redMessage.UpdateMessageByName("guild");
	}
	
	public void ChangeIcon(int _id)
	{
		if(img_icon != null){
			img_icon.setData(_id);
		}
	}
	
	/// <summary>
	/// 点击编辑头像
	/// </summary>
	public void OnClickGuildChangeHead()
	{
		MainController.OpenUI("GuildChangeIcon",MainController.ContainerFrontTop, DataPort.guild.userGuild.iconid);
	}

	/// <summary>
	/// 点击编辑公告
	/// </summary>
	public void OnClickGuildChangeNote()
	{
		txtContent.Select();
	}

	/// <summary>
	/// 点击公会保存公告
	/// </summary>
	public void OnClickGuildSaveNote()
	{
		// An unchanged note sends nothing and just swaps the save button back to the change
		// button.
		if(txtContent.text.Equals(DataPort.guild.userGuild.note))
		{
			btnChangeNote.gameObject.SetActive(true);
			btnSaveNote.gameObject.SetActive(false);
		}
		else
		{
			var jd = new JsonData();
			jd["gid"] = DataPort.guild.userGuild.id;
			jd["note"] = txtContent.text;
			// On success isShowSaveBtn is cleared so the following UpdateUI does not show the save
			// button again.
			SocketController.api("Guild.changeNote",jd,(d)=>{
				DataPort.tip.ViewSys(Language.Get(23092));
				isShowSaveBtn = false; // 隐藏保存按钮
				UpdateUI();
			});
		}
	}

	/// <summary>
	/// 编辑完成
	/// </summary>
	public void OnClickChange()
	{
		// Ignores changes fired while UpdateUI is filling the note; only the first user edit swaps
		// the change button for the save button.
		if(isBlockChangeEvent) return;
		if(!isShowSaveBtn)
		{
			isShowSaveBtn = true;
			btnChangeNote.gameObject.SetActive(false);
			btnSaveNote.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 点击公会签到
	/// </summary>
	public void OnClickGuildSign()
	{
		// Already signed today: a tip is shown and no request is sent.
		if(DataPort.guild.IsChectSignComplete())
		{
			DataPort.tip.ViewSys(Language.Get(23093));
			return;
		}
		var jd = new JsonData();
		jd["gid"] = DataPort.guild.userGuild.id;
		SocketController.api("Guild.sign",jd,(j)=>{
			//签到成功
			if(j.Keys.Contains("addWards"))
			{
				//奖励展示
				DataPort.tip.ViewAwardList(j["addWards"].ToString());
			}
			UpdateUI();
		});
	}

	/// <summary>
	/// 公会日志
	/// </summary>
	public void OnClickGuildLog()
	{
		MainController.OpenUI("GuildLog", MainController.ContainerFrontTop);
	}

	/// <summary>
	/// 公会聊天
	/// </summary>
	public void OnClickGuildChat()
	{
		// Closes this panel before opening chat on the guild channel.
		OnClickCloseUI();
		MainController.OpenUI("Chat", null, ChatJumpType.GUILD);
	}

	/// <summary>
	/// 关闭UI
	/// </summary>
	public void OnClickCloseUI()
	{
		MainController.CloseUI("GuildInformation");
	}

	void OnDestroy()
	{
		// Matches the subscription in BeforeShowEnter so guild data no longer calls into this
		// destroyed panel; any open award box is closed as well.
		DataPort.guild.onChangedIcon -= ChangeIcon;
		if(TipAwardBox.instance){
			TipAwardBox.instance.OnClose();
		}
	}
}
