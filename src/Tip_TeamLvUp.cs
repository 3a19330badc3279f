using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Team level-up tip: the level before and now. Closing it shows the functions opened by the new
/// levels; lvUpCallBack runs once the last of these tips is closed.
/// </summary>
public class Tip_TeamLvUp : MonoBehaviour
{
	[SerializeField]
	Text txtOldLv;
	[SerializeField]
	Text txtNewLv;

	/// <summary>
	/// Run when the level-up (and open-function) tips close; TipOpenFunc runs it when it shows
	/// after this one.
	/// </summary>
	public static Action lvUpCallBack;

	int oldLv;

	/// <summary>
	/// Shows the level-up tip when the team went up since the server's oldLv, keeping cb for its
	/// close. False when there was no level-up: the caller goes on by itself.
	/// </summary>
	public static bool CheckOldLvUp(Action cb)
	{
		User user = DataPort.user.data;
		if (user.oldLv <= 0 || user.oldLv >= user.lv)
		{
			return false;
		}
		int old = user.oldLv;
		// Shown once per level-up.
		user.oldLv = user.lv;
		lvUpCallBack = cb;
		DataPort.tip.ViewTeamLvUp(old);
		return true;
	}

	public void OnBeforeEnter()
	{
		object vo = UIViewPipeline.Get(UIViewName.TIP_TEAMLVUP);
		oldLv = vo is int ? (int)vo : DataPort.user.data.lv;
		txtOldLv.text = oldLv.ToString();
		txtNewLv.text = DataPort.user.data.lv.ToString();
	}

	public void OnClickClose()
	{
		UIViewSwitcher.LoadToState(null, UIViewName.TIP_TEAMLVUP, ViewState.Hide, null, false, false, false, null, false);
		// Functions opened by a level between the old one and the new one, with a tip.
		int lv = DataPort.user.data.lv;
		List<Base_openFunc> list = OpenFunc.baseList.FindAll(p => p.openType == 1 && p.tip == 1 && p.lv > oldLv && p.lv <= lv);
		if (list.Count > 0)
		{
			DataPort.tip.ViewOpenFunc(list);
			return;
		}
		if (lvUpCallBack != null)
		{
			Action cb = lvUpCallBack;
			lvUpCallBack = null;
			cb();
		}
	}
}
