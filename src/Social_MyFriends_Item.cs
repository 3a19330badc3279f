/*
 * Shows one row of the my-friends list and handles its actions: gift, delete after a prompt,
 * private chat, send flower and opening the friend's info. The row's panel can be swiped left to
 * reveal controls. Every drag event is also forwarded to the TableView given through setTbView, so
 * the list still scrolls. delFriend's server reply reaches the owning list through the callback
 * passed to setContent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static SocialBLL;

public class Social_MyFriends_Item : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler,IInitializePotentialDragHandler
{
	[SerializeField]
	private GameObject icon;
	[SerializeField]
	private Text txt_name;
	[SerializeField]
	private Text txt_fight;
	[SerializeField]
	private Text txtLeave;

    [SerializeField]
    private RectTransform panel;
    [SerializeField]
    private float dragMax;

    /// <summary>
    /// Panel position captured in Start; ResertPos and the drag limits are measured from it.
    /// </summary>
    private Vector2 initPos;
    private Vector2 clickPos;
    SocialFriendInfo friendInfo;
    public SocialFriendInfo FriendInfo
    {
        get
        {
            return friendInfo;
        }
    }
	
	private System.Action<string> delCb;
    private TableView sc;
	[SerializeField]
	public Button btn_action;
	
	[SerializeField]
    private Sprite[] stateImage;
	[SerializeField]
    private Image statusImg;
	
	private CommonCell commonCell;


	void Start() {
        if (panel != null)
            initPos = panel.anchoredPosition;

    }
	public void setContent(SocialFriendInfo _friendInfo, System.Action<string> _delCb = null) {
		delCb = _delCb;
		friendInfo = _friendInfo;
		if(friendInfo != null) {
			if(!gameObject.activeSelf) {
				gameObject.SetActive(true);
			}
			Base_pet _pet = DataPort.pet.SelectFirstBase(friendInfo.iconId);
			if(_pet != null && commonCell == null) {
				commonCell = CommonCell.Create(icon.transform);
				// The click handler is attached only when the cell is created, so refills do not
				// stack handlers.
				commonCell.onPointerClick += click;
			}
			if(commonCell != null) {
				CommonCellData _commonCellData = new CommonCellData(_pet, 0);
				_commonCellData.lv = friendInfo.lv;
				commonCell.Data = _commonCellData;
				commonCell.setStar(false);
			}
			txt_name.text = friendInfo.name;
            txt_fight.text = Language.Get(34016) + friendInfo.fight.ToString();
			
			// Whole-uid match in the sent list, matching the check in sendAction.
			if(DataPort.social.uSocial.sendids.ToArray(',', true, true).Contains(friendInfo.uid.ToString())) {
				// Grey marks a friend who was already gifted; sendAction_cb greys the button after
				// a successful send.
				Func.SetGrey(btn_action.gameObject, true, true, true);
			} else {
				Func.SetGrey(btn_action.gameObject, false, true, true);
			}
			
			statusImg.sprite = stateImage[friendInfo.status];
			statusImg.SetNativeSize();
			
			// Status 0 gets a last-seen line, and other statuses clear it.
			if(friendInfo.status == 0) {
				LeaveTip();
			} else {
				txtLeave.text = string.Empty;	
			}
		}
	}
	
	private void LeaveTip() {
		// Seconds since last login. Under one day shows 34017. For example, 3 days (259200 s)
		// falls in the second branch with a formatted duration. 99 days or more shows 34019.
		int diff = Singleton.Instance.curServerTime - friendInfo.timeLogin;
		if(diff < 24 * 3600) {
            txtLeave.text = Language.Get(34017);
		} else if(diff < 99 * 24 * 3600) {
            txtLeave.text = Language.Get(34018) + Func.dateFormat("about", diff, false, false);
        } else {
            txtLeave.text = Language.Get(34019);
        }
	}
	
	public void setTbView(TableView _sc) {
		// Only the first table is kept; later calls leave it unchanged.
		if(sc == null) {
			sc = _sc;
		}
	}
	
	public void Del() {
		icon = null;
		txt_name = null;
		txt_fight = null;
		gameObject.SetActive(false);
		
		GameObject.Destroy(gameObject);
	}
	
	//点击显示好友信息
	private void click(CommonCell item) {
		TipUserInfoVo tip = new TipUserInfoVo();
		tip.uid = friendInfo.uid.ToString();
		DataPort.tip.ViewUserInfo(tip);
		WeakTip.NextStep("XXOOa");
	}
	
	public void sendAction() {
		if(DataPort.social.uSocial.sendids.ToArray(',', true, true).Contains(friendInfo.uid.ToString())) {
			DataPort.tip.ViewSys(Language.Get(34020));
			return;
		}
		if(friendInfo != null) {
			DataPort.social.SendAction(friendInfo.uid.ToString(), sendAction_cb);
		}
	}
	private void sendAction_cb() {
		DataPort.tip.ViewSys(Language.Get(34021));
		Func.SetGrey(btn_action.gameObject, true, true, true);
	}
	
	public void delFriend() {
		if(friendInfo != null) {
            DataPort.tip.ViewAnswer(Language.Get(34022), () => {
				DataPort.social.DelFriend(friendInfo.uid.ToString(), delFriend_cb);
			});
		}
		WeakTip.NextStep("XXOOa");
	}
	private void delFriend_cb(string delid) {
		// The owning list gets the id only when it is non-empty and a callback was given.
		if(delid != string.Empty && delid != null && delCb != null) {
			delCb(delid);
		}
	}
	
	
	
	public void sendMsg() {
		if(friendInfo != null) {
			DataPort.chat.AddPrivateChat(friendInfo.uid.ToString());
		}
	}
	private void sendMsg_cb() {
		
	}
	
	public void OnClickSendFlower() {
		MainController.OpenUI("SocialSendFlower", null, friendInfo, true, false);
	}


    public void ResertPos()
    {
        panel.anchoredPosition = initPos;
    }


    public void OnBeginDrag(PointerEventData eventData) {
		
		// A multi-touch start is ignored, and the table's drag does not begin either.
		if (Input.touchCount > 1)
		{
			return;
		}
        
        clickPos = eventData.position;
        sc.OnBeginDrag(eventData);
    }
	
	public void OnDrag(PointerEventData eventData) {
        float dif;
        // If the panel sits right of its start, it snaps back to initPos.x. Otherwise the
        // horizontal pointer offset is clamped. With initPos.x 0 and dragMax 200, a 50 px left
        // drag gives -50, a 300 px left drag gives -200, and any right drag gives 0.
        if (panel.anchoredPosition.x > initPos.x)
            dif = initPos.x;
        else
        {

            dif = eventData.position.x - clickPos.x;
            if (dif < initPos.x - dragMax)
            {
                dif = initPos.x - dragMax;
            }
            else if (dif > 0)
            {
                dif = 0;
            }
            else
                dif += initPos.x;
        }
        panel.anchoredPosition = new Vector2(dif, panel.anchoredPosition.y);
        sc.OnDrag(eventData);
    }
	
	public void OnEndDrag(PointerEventData eventData) {
        // Past half of dragMax the panel snaps fully open; otherwise it closes. With dragMax 200,
        // -120 opens to -200 and -60 resets, while exactly -100 stays put.
        if (panel.anchoredPosition.x < -dragMax / 2)
        {
            panel.anchoredPosition = new Vector2(initPos.x - dragMax, panel.anchoredPosition.y);
        }
        else if (panel.anchoredPosition.x > -dragMax / 2)
            ResertPos();
        sc.OnEndDrag(eventData);
	}

    public void OnInitializePotentialDrag (PointerEventData eventData)
    {
        sc.OnInitializePotentialDrag(eventData);
	}

	void OnDestroy () {
		if (commonCell != null)
		{
			commonCell.Clear();
		}
		commonCell = null;
	}
}
