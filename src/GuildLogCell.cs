/*
 * Fills one guild log row: the entry text is colored by its type, and the timestamp is shown as
 * year-month-day with a zero-padded hour and minute.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GuildLogCell : MonoBehaviour
{
	[SerializeField] private Text txtName;
	[SerializeField] private Text txtTime;
	private User_guild_log userGuildLog;

	public void SetContent(User_guild_log _user_guild_log)
	{
		userGuildLog = _user_guild_log;
		SetName();	
		var d = Func.GetTime(userGuildLog.time.ToString());
		string hour = d.Hour.ToString(), minute = d.Minute.ToString();
		// Only hour and minute are padded: hour 9 and minute 5 give 09:05, while month and day
		// stay unpadded.
		if (d.Hour < 10)
			hour = "0" + d.Hour;
		if (d.Minute < 10)
			minute = "0" + d.Minute;
		txtTime.text = d.Year + "-" + d.Month + "-" + d.Day + "  " + hour + ":" + minute;
	}

	/// <summary>
	/// 设置名字
	/// </summary>
	private void SetName()
	{
		string name = string.Empty;
		// Type 0 and types 2 to 4 wrap the text in two different color tags; type 1 and any other
		// value show it plain.
		switch (userGuildLog.type)
		{
			case 0:
				name = "<color=#8b4f20>" + userGuildLog.info + "</color>";
				break;
			case 1:
				name = userGuildLog.info;
				break;
			case 2:
			case 3:
			case 4:
				name = "<color=#65b375>" + userGuildLog.info + "</color>";
				break;
			default:
				name = userGuildLog.info;
				break;
		}
		txtName.text = name;
	}
}
