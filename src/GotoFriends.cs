/*
 * Fills a scrolling list with Friend entries and hands each one to its FarmFriendCell; it can show
 * a no-friends placeholder and open the Social UI to add friends.
 */
using UnityEngine;

public class GotoFriends : DataListController<Friend>
{
	private Transform thisT;

	[SerializeField]private GameObject noFriends;
		
	protected override void Awake()
	{
		base.Awake();
		this.thisT = transform;
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		FarmFriendCell prefab = cell.GetComponent<FarmFriendCell>();
		prefab.UserFarmFriends = this.dataList[i];
	}

	public void setNoFriendsTip (bool _type)
	{
		noFriends.SetActive (_type);
	}

	public void addFriend ()
	{
		MainController.OpenUI ("Social");
	}
}
