/*
 * Runs the my-friends table. Each reload takes DataPort.social.Friends through GetMyFriendSort,
 * rebinds the cells, updates the friend-count and flower texts, and refreshes red-dot markers
 * under menu/social. It also sends gifts to every friend not yet gifted, asks friends for gifts
 * with a short cooldown, and opens the flower record. Rows report deletions back through
 * delFriendItem, which triggers a full reload.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Social_MyFriends : DataListController<SocialBLL.SocialFriendInfo> {
	
	[SerializeField]
	private Text txt_pageInfo;
	[SerializeField]
	private Text txt_flowerNum;
	[SerializeField]
	private Text txt_action_notice_amount;
	[SerializeField]
	private GameObject notFriends;

	private Transform thisT;
    /// <summary>
    /// When true, the next ls reloads with -2. It starts true and is set again after a delete;
    /// every other reload uses -1.
    /// </summary>
    bool isAwake = true;
	private bool isRequestFriActions;
	private float requestFriActionsTime = 5f;
	
	private GameObject[] red;
	private Text[] redText;
	
	private void SetRedMessage()
	{
	}
	
	protected override void Awake() {
		base.Awake();
		thisT = transform;
		// Subscribed here and removed in OnDestroy, so a destroyed panel gets no updates.
		DataPort.social.onValueChanged += onValueChanged;
	}
	
	void onValueChanged (user_social obj)
	{
        // Shows sent flowers against a fixed 5 and hides the text while none are sent. obj is
        // unused, which is why refreshPage can pass null.
        txt_flowerNum.text = Language.Get(34009) + DataPort.social.uSocial.send_flower + "/" + 5;
        txt_flowerNum.gameObject.SetActive(DataPort.social.uSocial.send_flower > 0);
	}
	
	protected override void OnUpdateCell(RectTransform cell, int i) {
		Social_MyFriends_Item listData = cell.GetComponent<Social_MyFriends_Item>();
		
		listData.setContent(dataList[i], delFriendItem);
		// Recycled rows may have been left swiped open, so each one is put back at its start
		// position.
		listData.ResertPos();
		listData.setTbView(tbView);
        
	}
	
	
	void Start () {
		
	}
	
	private void ssr_cb() {
	}
	
	public void StartLs(){
        ls();
    }
    public void display() {
		ls();
	}
	
	public void delFriendItem(string uid){
        DataPort.social.DelFriendNotice(int.Parse(uid));
        isAwake = true;
        ls();
	}
	
	private void ls() {
		notFriends.SetActive(DataPort.social.Friends.Count <= 0);
        System.Collections.Generic.List<SocialBLL.SocialFriendInfo> temp = DataPort.social.Friends;
        temp = DataPort.social.GetMyFriendSort(temp);
        dataList = temp;
        if (isAwake)
        {
            isAwake = false;
            tbView.ReloadData(-2, false);
        }
        else
            tbView.ReloadData(-1, false);
        
		refreshPage();

		UpdateRedMessage();
	}
	
	private void UpdateRedMessage(){
		// Refreshes the red-dot markers from the flower-record pages up to the social menu.
		DataPort.redMessage.UpdateMessageByName("menu/social/flowerRecord/page99", null);
        DataPort.redMessage.UpdateMessageByName("menu/social/flowerRecord/page1", null);
		DataPort.redMessage.UpdateMessageByName("menu/social/flowerRecord", null);
		DataPort.redMessage.UpdateMessageByName("menu/social", null);
	}

    private void refreshPage()
    {
        // The limit comes from the vip row for the player's level. If vip is positive but no row
        // exists, the page text keeps its old value.
        if(DataPort.user.data.vip > 0) {
            Base_vip bv = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
            if(bv != null) {
                txt_pageInfo.text = Language.Get(34010) + dataList.Count.ToString() + "/" + bv.friendLimit.ToString();
            }
        } else {
            txt_pageInfo.text = Language.Get(34010) + dataList.Count.ToString() + "/" + DataPort.social.DEFAULT_NUMBEROF_FRIENDS;
        }
        onValueChanged(null);
    }
	
	private void setActionNoticeAmount() {
		string result = string.Empty;
		if(DataPort.social.Action_Notice.Count > 0) {
			result = DataPort.social.Action_Notice.Count.ToString();
			if(!txt_action_notice_amount.transform.parent.gameObject.activeSelf) {
				txt_action_notice_amount.transform.parent.gameObject.SetActive(true);
			}
		} else {
			if(txt_action_notice_amount.transform.parent.gameObject.activeSelf) {
				txt_action_notice_amount.transform.parent.gameObject.SetActive(false);
			}
		}
		txt_action_notice_amount.text = result;
	}
	
	//一键赠送
	public void oneKeySendAction() {
		// Example: fids "1,2,3" with sendids "2" sends to 1 and 3. If every friend was already
		// gifted, 34011 is shown; with no friends, 34012 is shown.
		string[] ls = new string[0];
		if(DataPort.social.uSocial.fids != null && DataPort.social.uSocial.fids != string.Empty) {
			ls = DataPort.social.uSocial.fids.ToArray(',', true, true);
		}
		
		int i;
		int len = ls.Length;
		List<string> newLs = new List<string>();
		for(i = 0; i < len; ++ i) {
			// sendids is split into uids and matched whole, so only an exact uid counts as sent.
			if(!DataPort.social.uSocial.sendids.ToArray(',', true, true).Contains(ls[i])) {
				newLs.Add(ls[i]);
			}
		}
		
		if(newLs.Count > 0) {
			DataPort.social.SendActions(string.Join(",", newLs.ToArray()), oneKeySendAction_cb);
		} else {
			if(ls.Length > 0) {
                DataPort.tip.ViewSys(Language.Get(34011));
			} else {
                DataPort.tip.ViewSys(Language.Get(34012));
			}
		}
	}
	
	private void oneKeySendAction_cb() {
	    DataPort.tip.ViewSys(Language.Get(34013));
        ls();
	}
	
	//向好友要体力
	public void friendGive() {
		if(isRequestFriActions) {
			DataPort.tip.ViewSys(Language.Get(34014));
			return;
		}
		DataPort.social.RequestFriActions(RequestFriActions_cb);
	}
	
	public void OnClickFlowerRecord() {
		MainController.OpenUI("SocialFlowerRecord", null, null, true, false);
	}
	
	private void RequestFriActions_cb() {
			DataPort.tip.ViewSys(Language.Get(34015));
	    // Blocks friendGive for requestFriActionsTime seconds. Invoke finds RequestFriActionsT by
	    // name, so renaming that method silently stops the reset.
	    isRequestFriActions = true;
		Invoke("RequestFriActionsT", requestFriActionsTime);
	}
	
	public void RequestFriActionsT() {
		isRequestFriActions = false;
	}


	void OnDestroy() {
		DataPort.social.onValueChanged -= onValueChanged;
	}
}
