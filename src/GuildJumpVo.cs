/*
 * Pairs a target view name with an optional argument object.
 */
using UnityEngine;

public class GuildJumpVo
{
	public object data;						//参数
	public string viewName = string.Empty;	//界面的名字

	public GuildJumpVo (string _uiviewName,object _data = null)
	{
		viewName = _uiviewName;
		data = _data;
	}

}
