/*
 * Popup of actions on another player, such as viewing info, private chat, adding a friend, sending
 * flowers and blacklisting. OnBeforeEnter reads a TipMenuData from the "TipMenu" pipeline entry,
 * sets the side the panel grows from and moves it to the given transform. Reset then hides the
 * buttons that do not apply and shrinks the panel height to match. Each click handler uses vo.uid,
 * and most close the menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
public class TipMenuController : MonoBehaviour
{
    [SerializeField]
    private Button BtnUserInfo;
    [SerializeField]
    private Button BtnPrivateChat;
    [SerializeField]
    private Button BtnAddFriend;
    [SerializeField]
    private Button BtnSendFlower;
    [SerializeField]
    private Button BtnBlack;    //拉黑

    [SerializeField]
    private RectTransform TipContent;
    /// <summary>
    /// Height of one button row, used to shrink the panel when rows are hidden.
    /// </summary>
    private float oneHeight = 68f;
    private float initHeight;
    private TipMenuData vo;
    private bool isMyFriend;
    private bool isBlack;

    private void Awake()
    {
        // Height from the prefab layout, taken as the full size with every button shown.
        initHeight = TipContent.rect.height;
    }

    public void OnBeforeEnter()
    {
        vo = UIViewPipeline.Get("TipMenu") as TipMenuData;
        var pivot = TipContent.pivot;
        // isLeftPivot puts the pivot on the left edge (x 0), otherwise on the right (x 1).
        pivot.x = vo.isLeftPivot ? 0 : 1;
        TipContent.pivot = pivot;
        Reset();
        if(vo.positionTranform !=null)
        {
            Vector2 p = vo.positionTranform.TransformToCanvasLocalPosition(UIController.instance.canvasFront);
            TipContent.localPosition = p;
        }
    }

    private void Reset()
    {
        isMyFriend = DataPort.social.uSocial.fids.Contains(vo.uid);
        isBlack = DataPort.social.CheckInBlack(vo.uid);
        // A blacklisted user loses four rows and a friend loses two. Friendship is checked second,
        // so it decides the value when both hold. With a full height of 400, a blacklisted
        // non-friend gets 400 - 4*68 = 128.
        int minusHeightValue = 0;
        if (isBlack)
        {
            minusHeightValue = 4;
        }
        if (isMyFriend) 
        {
            minusHeightValue = 2;
        }
        TipContent.SetSize(TipContent.rect.width, initHeight - minusHeightValue * oneHeight);

        BtnPrivateChat.gameObject.SetActive(!isBlack);
        BtnAddFriend.gameObject.SetActive(!isBlack && !isMyFriend);
        BtnSendFlower.gameObject.SetActive(!isBlack);
        BtnBlack.gameObject.SetActive(!isBlack && !isMyFriend);

    }

    public void OnClickUserInfo()
    {
        TipUserInfoVo vo = new TipUserInfoVo();
        vo.uid = this.vo.uid;
        vo.fight = this.vo.userInfoFight;
        DataPort.tip.ViewUserInfo(vo);
        MainController.CloseUI("TipMenu");
    }

    public void OnClickPrivateChat()
    {
        MainController.CloseUI("TipMenu");
        if(vo.clickEnterCb != null)
        {
            vo.clickEnterCb();
        }
        // For a non-friend the server is asked first with the user id as "fid", and the chat opens
        // in the response callback. A friend's chat opens at once.
        if (!isMyFriend)   //你不是我的好友，还是要发起请求
        {
            var d = new JsonData();
            d["fid"] = vo.uid;
            SocketController.api("Chat.privateChat", d, delegate (JsonData data) {
                DataPort.chat.AddPrivateChat(vo.uid, null, vo.privateChatCb);
                MainController.CloseUI("TipMenu");
            });
        }else
        {
            //通用统一处理
            DataPort.chat.AddPrivateChat(vo.uid,null, vo.privateChatCb);
        }
    }

    public void OnClickAddFriend()
    {
        DataPort.social.MakeFriendAskFor(vo.uid, delegate () {
            DataPort.tip.ViewSys(Language.Get(34027));
        });
        MainController.CloseUI("TipMenu");
    }

    public void OnClickSendFlower()
    {
        if(vo.clickEnterCb != null)
        {
            vo.clickEnterCb();
        }
        DataPort.social.SendFlowerPerson(vo.uid, delegate () {
            MainController.CloseUI("TipMenu");
        },vo.sendFlowerCb);
    }

    public void OnClickBlack()
    {
        var d = new JsonData();
        d["fid"] = vo.uid;
        SocketController.api("Social.addBlack", d, delegate (JsonData data) {
            MainController.CloseUI("TipMenu");
            DataPort.tip.ViewSys(Language.Get(15033));
            // The response may carry an updated blacklist under "blacks", and it is stored only
            // when present.
            if (data.Keys.Contains("blacks"))
            {
                DataPort.social.AddBlackFriend(data["blacks"]);
            }
        });
    }

    public void OnClickClose()
    {
        MainController.CloseUI("TipMenu");
    }

}

public class TipMenuData
{
    public string uid;
    public Transform positionTranform;
    public System.Action clickEnterCb;
    public System.Action sendFlowerCb;
    public System.Action privateChatCb;
    public Transform parent;
    /// <summary>
    /// -1 is the default when the caller gives no value.
    /// </summary>
    public int userInfoFight = -1;
    public bool isLeftPivot = true;
}
