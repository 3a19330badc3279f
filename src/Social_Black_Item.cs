/*
 * Fills one blacklist row from a User_social_black and lets the player take that user off the
 * blacklist. OnClickRemove posts Social.removeBlack with the entry's fid. On reply it drops the
 * entry from DataPort.social.BlackFriends and runs the callback given in setContent, which redraws
 * the list.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
public class Social_Black_Item : MonoBehaviour {

	[SerializeField]
	private GameObject icon;
	[SerializeField]
	private Text txt_name;
	[SerializeField]
	private Text txt_fight;

	[SerializeField]
	private Sprite[] stateImage;
	[SerializeField]
	private Image statusImg;
	
	private CommonCell commonCell;
	private System.Action del_cb;
	private User_social_black userSocialBlack;


	public void setContent(User_social_black _userSocialBlack, System.Action _del_cb) {
		userSocialBlack = _userSocialBlack;
		del_cb = _del_cb;
		if(!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
		Base_pet pet = DataPort.pet.SelectFirstBase(userSocialBlack.iconId);
		// The head cell is created only on a successful pet lookup, then reused across refills.
		if(pet != null && commonCell == null) {
			commonCell = CommonCell.Create(icon.transform);
		}
		if(commonCell != null) {
			CommonCellData ccd = new CommonCellData(pet, 0);
			ccd.lv = userSocialBlack.lv;
			commonCell.Data = ccd;

			commonCell.onPointerClick -= click;
			commonCell.onPointerClick += click;
		}

		txt_name.text = userSocialBlack.name;
        txt_fight.text = Language.Get(34016) + userSocialBlack.fight.ToString();

		// status indexes stateImage directly, so each status value needs a sprite at that
		// position.
		statusImg.sprite = stateImage[userSocialBlack.status];
		statusImg.SetNativeSize();
	}

	private void click(CommonCell item) {
		TipUserInfoVo tip = new TipUserInfoVo();
		tip.uid = userSocialBlack.uid.ToString();
		DataPort.tip.ViewUserInfo(tip);
		WeakTip.NextStep("XXOOa");
	}

	public void OnClickRemove() {
		JsonData postData = new JsonData();
		postData["fid"] = userSocialBlack.fid;
		SocketController.api("Social.removeBlack", postData
			, rsp => {
				// Removal goes by reference, so the shared list must still hold this same object.
				DataPort.social.BlackFriends.Remove(userSocialBlack);
				if(del_cb != null) {
					del_cb();
				}
			}, true);
	}

	void OnDestroy() {
		if (commonCell != null)
		{
			commonCell.Clear();
		}
		
		commonCell = null;
	}
}
