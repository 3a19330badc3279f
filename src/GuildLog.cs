/*
 * Shows the guild's activity log as a recycled list: entering requests the log from the server,
 * the reply triggers UpdateUI, which copies DataPort's stored entries into dataList and reloads,
 * and each visible row is filled by its GuildLogCell.
 */
using UnityEngine;

public class GuildLog : DataListController<User_guild_log>
{
	#region 初始化

	public void BeforeShowEnter()
	{
		var jd = new LitJson.JsonData();
		jd["gid"] = DataPort.guild.userGuild.id;
		SocketController.api("Guild.guildLog",jd,(d)=>{
			UpdateUI();
		});
	}

	#endregion

	#region UpdateUI

	private void UpdateUI()
	{
		dataList = DataPort.guild.GetUserGuildLog();
		Reload();
	}


	#endregion

	#region OnUpdateCell

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		var c = cell.GetComponent<GuildLogCell>();
		c.SetContent(dataList[i]);
	}

	#endregion

	#region 关闭界面

	public void OnClickCloseUI()
	{
		MainController.CloseUI("GuildLog");
	}

	#endregion

	#region  UnityEvent


	void OnDestroy()
	{
		
	}
	#endregion
}
