/*
 * Fills one notice row from a SocialNoticeData and turns its buttons into DataPort.social
 * requests. setContent stores the row data and the owner's callbacks and hides every action
 * control. It then shows the controls for the first non-null source, checked in the order usfa,
 * usan, usaa. The button handlers send a request and route the reply back through the stored
 * callbacks, which the owner uses to rebuild its list. A single avatar CommonCell is created under
 * icon when first needed, reused on every refill and cleared in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// 社交通知的每行控制
/// </summary>
public class Social_Notice_Item : MonoBehaviour
{
    [SerializeField] private GameObject icon;
    [SerializeField] private Text txt_name;
    [SerializeField] private Text txt_fight;
    /// <summary>
    /// 同意
    /// </summary>
    [SerializeField] private Button agreeBtn;
    /// <summary>
    /// 删除
    /// </summary>
    [SerializeField] private Button deleteBtn;
    /// <summary>
    /// 领取行动
    /// </summary>
    [SerializeField] private Button getActionBtn;
    /// <summary>
    /// 送出行动
    /// </summary>
    [SerializeField] private Button sendActionBtn;
    /// <summary>
    /// 行动图标所在的画布
    /// </summary>
    [SerializeField] private Image actionIco;
    /// <summary>
    /// 时间字段
    /// </summary>
    [SerializeField] private Text txtTime;
    /// <summary>
    /// Row data from the last setContent; the click and button handlers read it, so they act on
    /// whatever the row currently shows.
    /// </summary>
    private SocialNoticeData socialNoticeData;
    private Action<string> del_cb;
    private Action<string> agree_cb;
    private Action<string> getAction_cb;
    private Action sendAction_cb;
    private Action<string> agree_cb_err;
    private CommonCell commonCell;
    private float t;

    public SocialNoticeData SocialNoticeDataI
    {
        get { return socialNoticeData; }
    }


    /// <summary>
    /// Every callback is optional; each handler checks for null before invoking it.
    /// </summary>
    public void setContent(SocialNoticeData _uNoticeInfo, Action<string> _delCB = null, Action<string> _agreeCB = null, Action<string> _getAction_cb = null, Action _sendAction_cb = null,
        Action<string> _agree_cb_err = null)
    {
        socialNoticeData = _uNoticeInfo;
        del_cb = _delCB;
        agree_cb = _agreeCB;
        getAction_cb = _getAction_cb;
        sendAction_cb = _sendAction_cb;
        agree_cb_err = _agree_cb_err;
        //都重置一下按钮显隐
        agreeBtn.gameObject.SetActive(false);
        deleteBtn.gameObject.SetActive(false);
        getActionBtn.gameObject.SetActive(false);
        sendActionBtn.gameObject.SetActive(false);
        actionIco.gameObject.SetActive(false);
        // Only the action and gift branches set the time text, so clearing it here stops a
        // refilled request row from keeping an old countdown.
        txtTime.text = string.Empty;

        //1处理显示的内容和是否可以有操作//仅好友相关的显示和处理
        Base_pet basePet;
        // Only this branch re-activates the row object; the other branches leave its active state
        // unchanged.
        if (socialNoticeData.usfa != null)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            agreeBtn.gameObject.SetActive(true);
            deleteBtn.gameObject.SetActive(true);

            //头像信息
            basePet = DataPort.pet.SelectFirstBase(socialNoticeData.usfa.info.iconId);
            // The icon cell is created once and then reused. If the first base lookup returns
            // null, no cell is created and the row shows no head.
            if (basePet != null && commonCell == null)
            {
                commonCell = CommonCell.Create(icon.transform);
            }

            if (commonCell != null)
            {
                CommonCellData data1 = new CommonCellData(basePet);
                data1.lv = socialNoticeData.usfa.info.lv;
                commonCell.Data = data1;
                commonCell.setStar(false);
                // Removing first keeps exactly one handler when a reused cell is filled again.
                commonCell.onPointerClick -= click;
                commonCell.onPointerClick += click;
            }

            //名称
            txt_name.text = socialNoticeData.usfa.info.name;

            //战力
            txt_fight.text = Language.Get(34016) + socialNoticeData.usfa.info.fight;
        }
            //行动相关的显示
        else if (socialNoticeData.usan != null) //行动历史领取
        {
            //头像信息
            basePet = DataPort.pet.SelectFirstBase(socialNoticeData.usan.info.iconId);
            // Action-record rows reuse the same avatar cell but attach no click handler of their
            // own.
            if (basePet != null && commonCell == null)
            {
                commonCell = CommonCell.Create(icon.transform);
            }

            if (commonCell != null)
            {
                CommonCellData data1 = new CommonCellData(basePet);
                data1.lv = socialNoticeData.usan.info.lv;
                commonCell.Data = data1;
                commonCell.setStar(false);
            }

            //名称
            txt_name.text = socialNoticeData.usan.info.name;

            // Action records show only the claim button and the action icon; the countdown below
            // is passtime minus server time, formatted as h:m with a fixed suffix.
            getActionBtn.gameObject.SetActive(true);

            actionIco.gameObject.SetActive(true);

            //战力
            txt_fight.text = Language.Get(34034) + 3;

            //时间
            txtTime.text = Func.dateFormat("h:m", socialNoticeData.usan.passtime - Singleton.Instance.curServerTime, false) + "后清除";
        }
        else if (socialNoticeData.usaa != null) //赠送外
        {
            //头像信息
            basePet = DataPort.pet.SelectFirstBase(socialNoticeData.usaa.info.iconId);
            if (basePet != null && commonCell == null)
            {
                commonCell = CommonCell.Create(icon.transform);
            }

            if (commonCell != null)
            {
                CommonCellData data1 = new CommonCellData(basePet);
                data1.lv = socialNoticeData.usaa.info.lv;
                commonCell.Data = data1;
                commonCell.setStar(false);
            }

            //名称
            txt_name.text = socialNoticeData.usaa.info.name;

            // Gift rows show the return-gift button, and their countdown uses usaa.time the same
            // way the action branch uses passtime.
            sendActionBtn.gameObject.SetActive(true);

            actionIco.gameObject.SetActive(true);

            //战力
            txt_fight.text = Language.Get(34035); //赠送

            //时间
            txtTime.text = Func.dateFormat("h:m", socialNoticeData.usaa.time - Singleton.Instance.curServerTime, false) + "后清除";
        }
    }


    /// <summary>
    /// Drops the icon and name references, hides the row and destroys its GameObject; the
    /// destruction runs OnDestroy, which clears the avatar cell.
    /// </summary>
    public void Del()
    {
        icon = null;
        txt_name = null;
        base.gameObject.SetActive(false);
        Destroy(base.gameObject);
    }

    //在Item处理的
    private void click(CommonCell item)
    {
        var tipInfo = new TipUserInfoVo();
        // The click is only attached in the friend-request branch, but a reused row may since hold other data.
        if (socialNoticeData.usfa == null)
            return;
        // The profile is looked up by the applicant's apply_id.
        tipInfo.uid = socialNoticeData.usfa.apply_id.ToString();
        DataPort.tip.ViewUserInfo(tipInfo);
    }

    public void MakeFriendAgree()
    {
        // Sends the request's id field; the reply string arrives in MakeFriendAgree_cb.
        DataPort.social.MakeFriendAgree(socialNoticeData.usfa.id.ToString(), MakeFriendAgree_cb);
    }

    void MakeFriendAgree_cb(string id)
    {
        // A non-empty id counts as success and goes to agree_cb. An empty one goes to agree_cb_err
        // with apply_id, which in Social_Notice moves that request to the end of the list.
        if (id != string.Empty)
        {
            if (agree_cb != null)
                agree_cb(id);
        }
        else
        {
            //对方已添加好友的回执
            if (socialNoticeData.usfa != null && agree_cb_err != null)
            {
                agree_cb_err(socialNoticeData.usfa.apply_id.ToString());
            }
        }
    }

    public void MakeFriendCancel()
    {
        DataPort.social.MakeFriendCancel(socialNoticeData.usfa.id.ToString(), MakeFriendCancel_cb);
    }

    void MakeFriendCancel_cb(string id)
    {
        // Only a non-empty id is forwarded; an empty reply leaves the row unchanged.
        if (id != string.Empty)
        {
            if (del_cb != null)
                del_cb(id);
        }
    }

    //获取行动
    public void OnClickGetAction()
    {
        // Claiming is refused first when no accept_action count is left, then when passtime is
        // already behind server time; a passtime equal to server time still passes.
        if (DataPort.social.uSocial.accept_action <= 0)
        {
            DataPort.tip.ViewSys(Language.Get(34036));
            return;
        }

        if (socialNoticeData.usan.passtime < Singleton.Instance.curServerTime)
        {
            DataPort.tip.ViewSys(Language.Get(34037));
            return;
        }

        // The reply string is handed to the owner unchanged through getAction_cb.
        DataPort.social.GetAction(socialNoticeData.usan.id.ToString(), GetAction_cb);
    }

    private void GetAction_cb(string obj)
    {
        if (getAction_cb != null)
            getAction_cb(obj);
    }

    //回赠行动
    public void OnClickSendAction()
    {
        // Only the expiry is checked here; no count limit applies to returning a gift.
        if (socialNoticeData.usaa.time < Singleton.Instance.curServerTime)
        {
            DataPort.tip.ViewSys(Language.Get(34037));
            return;
        }

        DataPort.social.SendAction(socialNoticeData.usaa.fid.ToString(), SendAction_cb);
    }

    /// <summary>
    /// 回赠行动成功
    /// </summary>
    void SendAction_cb()
    {
        // The success tip is shown before the owner rebuilds its list.
        DataPort.tip.ViewSys(Language.Get(34021));
        if (sendAction_cb != null)
            sendAction_cb();
    }

    void Update()
    {
    }

    private void OnDestroy()
    {
        if (commonCell != null)
        {
            // Releases the avatar cell created in setContent.
            commonCell.Clear();
        }

        commonCell = null;
    }
}
