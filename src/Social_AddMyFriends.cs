/*
 * Lists users to add as friends, from random suggestions or a search; both are shown through
 * DataPort.social.RandUser.
 */
using UnityEngine;
using UnityEngine.UI;

public class Social_AddMyFriends : DataListController<SocialBLL.SocialFriendInfo>
{
	[SerializeField]
	private Text searchTxt;

	[SerializeField]
	private Text myUidTxt;

	private Transform thisT;

	protected override void Awake()
	{
		base.Awake();
		thisT = base.transform;
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		Social_AddMyFriends_Item component = cell.GetComponent<Social_AddMyFriends_Item>();
		component.index = i;
		if (component.AskCallBack == null)
		{
			component.AskCallBack = askCallBack;
		}
		component.setContent(dataList[i]);
	}

	/// <summary>
	/// After a row's request, that row is removed; removing the last row fetches a fresh random set
	/// instead.
	/// </summary>
	private void askCallBack(int _index)
	{
		if (dataList.Count == 1)
		{
			display(true);
		}
		else
		{
			dataList.RemoveAt(_index);
			ls();
		}
	}

	public void display(bool isMandatory = false)
	{
		// Without forcing, an empty list is filled from the cached random users and a filled list
		// is only reloaded; forcing always fetches new random users.
		if (dataList == null || dataList.Count == 0 || isMandatory)
		{
			if (isMandatory)
			{
				DataPort.social.GetRandUsers(ls);
			}
			else
			{
				ls();
			}
		}
		else if (isMandatory)
		{
			DataPort.social.GetRandUsers(ls);
		}
		else
		{
			tbView.ReloadData(-1, false);
		}
	}

	private void ls()
	{
        myUidTxt.text = Language.Get(34026, null, '#') + DataPort.user.data.uid;
        dataList = DataPort.social.RandUser;
        ReloadToTopWithAnimation();
    }

    public void search()
	{
		string text = searchTxt.text.Trim();
		if (text != null && text != string.Empty)
		{
			// ls runs once the search answers and shows RandUser.
			DataPort.social.Search(text, ls);
		}
	}
}
