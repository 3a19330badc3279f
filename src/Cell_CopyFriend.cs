/*
 * Fills one friend or other-player entry of a pick list: name, power, the love value in text 178,
 * a friend or other label, a selection mark and one pet icon. Clicking the icon or calling
 * onClickSelect marks Vo selected and passes it to the callback given in setData.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cell_CopyFriend : MonoBehaviour {

	[SerializeField]
	private Text txt_name;
	[SerializeField]
	private Text txt_power;
	[SerializeField]
	private Text txt_friend;

	[SerializeField]
	GameObject labelFriend;
	[SerializeField]
	GameObject labelOther;

	[SerializeField]
	private Transform cellParent;

	[SerializeField] GameObject select;

	public CellFriendVo Vo;

	User_pet currPet;
	CommonCell cell;

	System.Action<CellFriendVo> eventCB = null;

	void Start () {
	}
	
	public void setData(CellFriendVo _Vo, System.Action<CellFriendVo> _eventCB)
    {
		Vo = _Vo;
		eventCB = _eventCB;
		updataUI();
	}
	public void updataUI()
    {
		if (Vo == null) {
			return;
		}
		txt_friend.text = Language.Get(178, new string[] { Vo.love.ToString() });
		txt_name.text = Vo.name;
		txt_power.text = Vo.power.ToString();

		labelFriend.gameObject.SetActive (Vo.isFriend);
		labelOther.gameObject.SetActive (!Vo.isFriend);
		currPet = null;

		select.gameObject.SetActive (Vo.isSelect);
		// The last pet whose pid is not in BaseIDSet.MAIN_ROLE is shown; j = 10 only ends the
		// inner scan early, and later iterations cannot clear isMainRole.
		for (int i = 0; i < Vo.listPet.Count; i++) {
			bool isMainRole = false;
			for (int j = 0; j < BaseIDSet.MAIN_ROLE.Length; j++) {
				if (Vo.listPet [i].pid == BaseIDSet.MAIN_ROLE [j]) {
					isMainRole = true;
					j = 10;
				}
			}
			if (isMainRole == false) {
				currPet = Vo.listPet [i];
			} 
		}
       
        // With no such pet, an icon made for an earlier Vo keeps its old data.
        if (currPet != null)
        {
            if (cell)
            {
                cell.Data = new CommonCellData(currPet);
            }
            else
            {
                cell = CommonCell.Create(cellParent, new CommonCellData(currPet));
                // The click handler is added only on creation, so reuse does not add it twice;
                // OnDestroy removes it.
                cell.onPointerClick += onClickCommCell;
            }
        }

       
	}

    void onClickCommCell(CommonCell obj)
    {
        onClickSelect();
    }
	public void onClickSelect()
    {
		Vo.isSelect = true;
		if (eventCB != null) {
			eventCB (Vo);
		}
	}

    void OnDestroy()
    {
        if (cell != null)
        {
            cell.onPointerClick -= onClickCommCell;
            cell.Clear();
        }
        cell = null;

        eventCB = null;
    }
}
