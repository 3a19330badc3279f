/*
 * Builds one social action notice from JSON. Each field is set only when its key is present, so
 * missing keys leave the type defaults.
 */
using UnityEngine;
using System;
using LitJson;
using fastJSON;

public class user_social_action_notice
{
	public int id;
	public int fid;//角色id
	public string fName;//角色昵称
	public int lv;//角色等级
	public int iconId;//头像id
	public int passtime;//时间戳
    public SocialBLL.SocialFriendInfo info;
	public user_social_action_notice(JsonData jsonData)
	{
		if (jsonData.Keys.Contains("id"))
        {
			this.id = int.Parse(jsonData["id"].ToString());
		}
		if (jsonData.Keys.Contains("fid"))
        {
			this.fid = int.Parse(jsonData["fid"].ToString());
		}
		if (jsonData.Keys.Contains("fName"))
        {
			this.fName = jsonData["fName"].ToString();
		}
		if (jsonData.Keys.Contains("lv"))
        {
			this.lv = int.Parse(jsonData["lv"].ToString());
		}
		if (jsonData.Keys.Contains("passtime"))
        {
			this.passtime = int.Parse(jsonData["passtime"].ToString());
		}
		if (jsonData.Keys.Contains("formation"))
        {
			// The first comma-separated element of formation is parsed as the icon id.
			string[] formation = jsonData["formation"].ToString().ToArray(',', true, true);
			this.iconId = int.Parse(formation[0]);
		}
	}
}
