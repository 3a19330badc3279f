/*
 * Binds the blacklist table to DataPort.social.BlackFriends. display sorts that shared list in
 * place by descending status and reloads it, and each cell gets display as its callback so a
 * removal redraws the list.
 */
using UnityEngine;
using UnityEngine.UI;


public class Social_Black : DataListController<User_social_black>
{
	
	protected override void Awake ()
	{
		base.Awake ();
	}

	protected override void OnUpdateCell (RectTransform cell, int i)
	{
		Social_Black_Item listData = cell.GetComponent<Social_Black_Item>();

		listData.setContent(dataList[i],display);
	}

	public void display()
	{
		DataPort.social.BlackFriends.Sort(delegate(User_social_black x, User_social_black y) {
			return - x.status.CompareTo(y.status);
		});
		dataList = DataPort.social.BlackFriends;
		ReloadToTopWithAnimation();
	}
}
