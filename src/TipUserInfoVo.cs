/*
 * Holds a player's display data for a tip: id, name, picture URL and fight value.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

// 玩家信息
public class TipUserInfoVo
{
	public object originData;
	public LitJson.JsonData data;

	public string uid = string.Empty;
	public string name = string.Empty;
	public string urlPic = string.Empty;
	// -1 没有战力
	public int fight = -1;
}
