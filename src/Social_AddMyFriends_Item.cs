/*
 * Fills one stranger row in the add-friend list from a SocialFriendInfo: head cell, name and
 * formatted fight value, plus a click that opens that user's info tip. makeFriendAskFor sends a
 * friend request for the stored uid. Its callback shows a notice and reports the row's index
 * through AskCallBack so the owning list can react.
 */
using UnityEngine;
using UnityEngine.UI;
// 加好友        陌生人
public class Social_AddMyFriends_Item : MonoBehaviour {

	[SerializeField]
	private GameObject icon;
	[SerializeField]
	private Text txt_name;
	[SerializeField]
	private Text txt_fight;
	
	public int index;
	private SocialBLL.SocialFriendInfo friendInfo;
	private CommonCell commonCell;
	
	public System.Action<int> AskCallBack;

	public void setContent(SocialBLL.SocialFriendInfo _friendInfo) {
		friendInfo = _friendInfo;
		// A null info is still stored, so makeFriendAskFor then does nothing, but the labels keep
		// their previous text.
		if(friendInfo != null) {
			if(!gameObject.activeSelf) {
				gameObject.SetActive(true);
			}
			Base_pet _pet = DataPort.pet.SelectFirstBase(friendInfo.iconId);
			if(_pet != null && commonCell == null) {
				commonCell = CommonCell.Create(icon.transform);
			}
			// commonCell is created only when the pet lookup succeeds, so an unknown iconId on the
			// first fill leaves it null and the row shows no head.
			if(commonCell != null) {
				CommonCellData _commonCellData = new CommonCellData(_pet, 0);
				_commonCellData.lv = friendInfo.lv;
				commonCell.Data = _commonCellData;
				commonCell.setStar(false);

				// Removing before adding keeps exactly one click handler when the same row is
				// filled again.
				commonCell.onPointerClick -= click;
				commonCell.onPointerClick += click;
			}

			txt_name.text = friendInfo.name;
            // N0 adds group separators for the current culture, e.g. 1234567 becomes 1,234,567.
            txt_fight.text = Language.Get(34016) + friendInfo.fight.ToString("N0");

		}
	}
	
	//点击显示好友信息
	private void click(CommonCell item) {
		TipUserInfoVo tip = new TipUserInfoVo();
		tip.uid = friendInfo.uid.ToString();
		DataPort.tip.ViewUserInfo(tip);
	}
	
	
	public void Del() {
		icon = null;
		txt_name = null;
		txt_fight = null;
		GameObject.Destroy(gameObject);
	}
	
	//添加好友
	public void makeFriendAskFor() {
		if(friendInfo != null) {
			DataPort.social.MakeFriendAskFor(friendInfo.uid.ToString(), makeFriendAskFor_cb);
		}
	}
	private void makeFriendAskFor_cb() {
        DataPort.tip.ViewSys(Language.Get(34027));
		if(AskCallBack != null) {
			// index is public and never set here, so the owner must assign it for the callback to
			// identify the row.
			AskCallBack(index);
		}
	}
	
	void OnDestroy() {
		if (commonCell != null)
		{
			commonCell.Clear();
		}
		
		commonCell = null;
		AskCallBack = null;
	}
}
