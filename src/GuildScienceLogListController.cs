/*
 * Lists guild science upgrade records. After the view is shown it requests the log for the
 * player's guild, rebuilds dataList from the reply and reloads the table, and each cell receives
 * its entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class GuildScienceLogListController : DataListController<GuildScienceLogCellVo>
{
	public GuildScienceLogListController()
	{

	}
	
	private void Start () {
	
	}
	private void Update () {
	
	}
	
	protected override void OnNewCell(RectTransform cell, int i)
	{
		base.OnNewCell(cell, i);
	}
	
	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		base.OnUpdateCell(cell, i);
		var c = cell.GetComponent<GuildScienceLogCell>();
		c.Data = dataList[i];
	}

	
	
	protected override void OnAfterShow ()
	{
		base.OnAfterShow ();
		JsonData jd = new JsonData();
		jd["gid"] = DataPort.guild.userGuild.id;
		SocketController.api("Guild.scienceLog",jd,(jsonD)=>{
			UpdateData(jsonD);
			Reload();
		});
	}
	public void OnClickClose()
	{
		MainController.CloseUI("GuildScienceLogList",true);
	}
	
	private void UpdateData(JsonData jd)
	{
		if(dataList == null)
		{
			dataList = new List<GuildScienceLogCellVo>();
		}
		dataList.Clear();
		// A reply without sciencelogs leaves the list empty, since it was cleared above.
		if(((IDictionary)jd).Contains("sciencelogs"))
		{
			JsonData jDatas = jd["sciencelogs"];
			for (int i = 0; i < jDatas.Count; i++)
			{
				//url:,情报_ +玩家名字）_+科技名字+_等级
				string url=(string)jDatas[i]["content"];
				// Fields are read by position: index 1 is the player name, 2 the science name and
				// 3 the level, and index 0 is ignored; "a,PlayerA,Attack,3" gives PlayerA, Attack
				// and 3. Fewer than four parts or a non-numeric level throws.
				var urls = url.ToArray(',');
				GuildScienceLogCellVo g = new GuildScienceLogCellVo();
				g.playerName=urls[1];
				g.sname=urls[2].ToString();
				g.num=int.Parse(urls[3].ToString());
				g.time = (int)jDatas[i]["time"];
				dataList.Add(g);
			}
		}
	}
}
