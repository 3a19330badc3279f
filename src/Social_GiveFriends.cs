/*
 * Shows gift notices sent by friends and claims them one at a time or all at once. display fetches
 * notices only while no rows exist, then ls rebuilds one Social_GiveFriends_Item per unexpired
 * notice. Every claim, from the bulk button or from a row, ends in oneKeyGetActionGift_cb, which
 * deletes the matching rows and notices and refreshes the remaining-claims text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class Social_GiveFriends : MonoBehaviour {
	
	[SerializeField]
	private Social_GiveFriends_Item prefab;
	[SerializeField]
	private Transform vessel;
	[SerializeField]
	private Text txt_pageInfo;
	[SerializeField]
	private Text txt_action_notice_amount;

	private int i;
	private int len;
	private List<Social_GiveFriends_Item> vesselLs = new List<Social_GiveFriends_Item>();
	private CanvasGroup canvasGroup;

	void Start() {
	}
	
	public void display() {
		if(!transform.gameObject.activeSelf) {
			transform.gameObject.SetActive(true);
		}
		alpha(1);
		if(vesselLs.Count == 0) {
			DataPort.social.GetActionNotice(ls);
		}
	}

	private void ls() {
		txt_action_notice_amount.text = string.Empty;
		if(txt_action_notice_amount.transform.parent.gameObject.activeSelf) {
			txt_action_notice_amount.transform.parent.gameObject.SetActive(false);
		}

		len = vesselLs.Count;
		for(i = 0; i < len; ++ i) {
			vesselLs[i].Del();
			vesselLs[i] = null;
		}
		vesselLs.Clear();

		len = DataPort.social.Action_Notice.Count;
		for(i = 0; i < len; ++ i) {
			// Only notices whose passtime is still ahead of server time get a row.
			if(DataPort.social.Action_Notice[i].passtime > Singleton.Instance.curServerTime) {
				Social_GiveFriends_Item item = Instantiate(prefab);
				item.transform.SetParent(vessel, false);
				item.setContent(DataPort.social.Action_Notice[i], oneKeyGetActionGift_cb);
				vesselLs.Add(item);
			}
		}
		
		setPageInfo();
	}

	private void setPageInfo() {
        txt_pageInfo.text = "剩余领取次数：" + DataPort.social.uSocial.accept_action.ToString();
	}

	public void oneKeyGetActionGift() {
		len = DataPort.social.Action_Notice.Count;
		if(len <= 0) {
			return;
		}
		List<string> ls = new List<string>();
		// Ids of all notices are sent, including expired ones that have no row.
		for(i = 0; i < len; ++ i) {
			ls.Add(DataPort.social.Action_Notice[i].id.ToString());
		}
		DataPort.social.GetAction(string.Join(",", ls.ToArray()), oneKeyGetActionGift_cb);
	}
	
	private void oneKeyGetActionGift_cb(string ids) {
		string[] ls1 = ids.Split(',');
		len = ls1.Length;
		for(i = 0; i < len; ++ i) {
			for(int j = 0; j < vesselLs.Count; ++ j) {
				// Each id must be numeric, since int.Parse throws otherwise. With ids "3,7", the
				// rows for notices 3 and 7 are destroyed and their notices leave Action_Notice.
				if(vesselLs[j].NoticeInfo.id == int.Parse(ls1[i])) {
					DataPort.social.Action_Notice.Remove(vesselLs[j].NoticeInfo);
					vesselLs[j].Del();
					vesselLs[j] = null;
					vesselLs.RemoveAt(j);
					// Stepping back after RemoveAt keeps the next row, which has shifted into slot
					// j, from being skipped.
					j --;
				}
			}
		}
		setPageInfo();
	}

	public void Close() {
		alpha(0);
	}

	private void alpha(float val) {
		if (canvasGroup == null)
		{
			canvasGroup = gameObject.GetComponent<CanvasGroup>();
		}


		if (canvasGroup != null)
		{
			// Only a value of 0 has an effect, and only when a CanvasGroup exists; then the panel
			// is deactivated.
			if(val == 0) {
				gameObject.SetActive(false);
			}
		}
	}
}
