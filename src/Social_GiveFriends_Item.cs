/*
 * Shows one friend gift notice and claims it. getAction sends the notice id. Its callback, which
 * Update also fires once the notice's passtime is behind server time, removes the notice from
 * DataPort.social.Action_Notice and passes its id to delCall, which the list uses to destroy this
 * row.
 */
using UnityEngine;
using UnityEngine.UI;
public class Social_GiveFriends_Item : MonoBehaviour {
	
	[SerializeField]
	private ItemLayer icon;
	[SerializeField]
	private Text txt_name;
	[SerializeField]
	private Text txt_action_notice_amount;
	
	private user_social_action_notice noticeInfo;
	public user_social_action_notice NoticeInfo {
		get { return noticeInfo; }
	}
	
	private System.Action<string> delCall;
	private float t;

	public void setContent(user_social_action_notice _noticeInfo, System.Action<string> _delCall) {
		delCall = _delCall;
		noticeInfo = _noticeInfo;
		// A notice without info is stored but leaves the row unfilled.
		if(noticeInfo.info != null) {
			if(!gameObject.activeSelf) {
				gameObject.SetActive(true);
			}
			Base_pet _pet = DataPort.pet.SelectFirstBase(noticeInfo.info.iconId);
			if(_pet != null) {
				icon.Data = ItemData.CreateItemData(_pet);
			}
			icon.SetTip(false, true);
			if(icon.IsGrey) {
				icon.SetGrey(false, true);
			}
			icon.delegateOnClick = click;
			txt_name.text = noticeInfo.info.name;
		}
	}

	public void Del() {
		// Clearing noticeInfo makes Update skip its expiry check.
		noticeInfo = null;
		icon = null;
		txt_name = null;
		gameObject.SetActive(false);
		GameObject.Destroy(gameObject);
	}

	private void click(ItemCell item) {
		TipUserInfoVo tip = new TipUserInfoVo();
		tip.uid = noticeInfo.fid.ToString();
		DataPort.tip.ViewUserInfo(tip);
	}

	public void getAction() {
		if(noticeInfo != null) {
			DataPort.social.GetAction(noticeInfo.id.ToString(), getAction_cb);
		}
	}

	private void getAction_cb(string delid) {
		DataPort.social.Action_Notice.Remove(noticeInfo);
		if(delCall != null) {
			delCall(noticeInfo.id.ToString());
		}
	}

	void Update() {
		t += Time.deltaTime;
		// The expiry check runs about once a second instead of every frame.
		if(t > 1f) {
			t = 0;
			if(noticeInfo != null) {
				if(noticeInfo.passtime < Singleton.Instance.curServerTime) {
					getAction_cb(noticeInfo.id.ToString());
				}
			}
		}
 
	}
}
