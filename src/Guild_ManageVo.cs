using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

//***公会成员管理数据***
public class Guild_ManageVo
{
    public string name;

	//***用户信息***
	public int lv = 0;	//玩家的等级
	public int fight = 0;	//玩家的战力
	public int uid = 0;			//玩家唯一ID

	//***申请者时间***
	public int time;

	public User_guild_member userMember;													//公会成员数据
    public User_guild_apply userApply;                                                      //申请数据

    public Guild_ManageVo()
    {
		
	}
	/// <summary>
	/// Keys missing from the user data leave lv and fight at 0 and name at null. The uid and time
	/// always come from the request.
	/// </summary>
	public Guild_ManageVo(JsonData _vo,User_guild_apply _apply)
	{
        if (((IDictionary)_vo).Contains("lv")){
            lv = (int)_vo["lv"];
        }
        if (((IDictionary)_vo).Contains("fight"))
        {
            fight = (int)_vo["fight"];
        }
        if (((IDictionary)_vo).Contains("name"))
        {
            name = _vo["name"].ToString();
        }
        uid = _apply.uid;
        time = _apply.time;

		userApply = _apply;

        Debug.Log("公会:uid" + uid + " " + name);
	}

    public Guild_ManageVo(User_guild_apply _vo)
    {
        userApply = _vo;

        uid = userApply.uid;
    }
	/// <summary>
	/// Member rows keep fight and time at 0.
	/// </summary>
	public Guild_ManageVo(User_guild_member _vo)
	{
		userMember = _vo;
		lv = userMember.lv;
		uid = userMember.uid;
        name = userMember.name;
	}
}
