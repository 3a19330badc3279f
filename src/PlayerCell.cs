/*
 * Builds and shows the social notice list. Friend requests, received action records and unclaimed
 * gifts from DataPort.social are merged into SocialNoticeData rows, and each row is handed to a
 * Social_Notice_Item together with callbacks. Every callback and bulk button ends by calling ls.
 * ls rebuilds the rows from DataPort, reloads the scroll view to the top, refreshes the footer
 * counter and badge, and toggles the empty-state text. messageNum is recounted during each rebuild
 * and drives the badge in setRedTipPoint. display is the entry point that also refreshes the
 * red-dot paths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// 社交通知未读和已读
/// </summary>
public class Social_Notice : DataListController<SocialNoticeData>
{
    [SerializeField] private Text pageFooter;
    [SerializeField] private Text txt_notice_amount;
    private Transform thisT;
    /// <summary>
    /// Number of rows built by the last GetSocialNoticeData call, unless setRedTipPoint was given
    /// an explicit value; it is the badge number.
    /// </summary>
    private int messageNum;

    [SerializeField] private Text txtNoticeRecord;

    [SerializeField] private GameObject[] red;
    [SerializeField] private Text[] redNum;

    protected override void Awake()
    {
        base.Awake();
        thisT = transform;
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        // Each cell must carry a Social_Notice_Item; the row receives all five callbacks, so its
        // buttons report back here and trigger a rebuild.
        var noticeCell = cell.GetComponent<Social_Notice_Item>();
        noticeCell.setContent(dataList[i], del, agreeDel, GetAction, SendAction, Agree_cb_err);
    }


    /// <summary>
    /// 好友请求已经被对方发送过了，加个新的排序ID
    /// </summary>
    /// <param name="obj"></param>
    private void Agree_cb_err(string obj)
    {
        // Moves the matched request to the end of the sort order. ls sorts MakeFriend_Notice by
        // sortId ascending, so the last element holds the largest sortId. With sortIds 1, 2, 5,
        // the matched entry gets 6 and is listed last after the rebuild.
        var apply = DataPort.social.MakeFriend_Notice; //好友申请列表
        int l = apply.Count;
        for (int i = 0; i < l; i++)
        {
            // obj is parsed with int.Parse on every pass, so a non-numeric string throws
            // FormatException.
            if (apply[i].apply_id == int.Parse(obj))
            {
                apply[i].sortId = apply[l - 1].sortId + 1;
                break;
            }
        }

        ls();
    }

    /// <summary>
    /// 领取送出行动记录
    /// </summary>
    private void SendAction()
    {
        ls();
    }

    /// <summary>
    /// 领取行动记录的回调
    /// </summary>
    /// <param name="obj"></param>
    private void GetAction(string obj)
    {
        ls();
    }

    void Start()
    {
    }

    public void display()
    {
        // ls also refreshes the badge through setPageFooter; the red-dot paths are updated
        // afterwards, child path first and root menu last.
        ls();
        UpdateRedMessage();
    }

    void UpdateRedMessage()
    {
        DataPort.redMessage.UpdateMessageByName("menu/social", null);
        DataPort.redMessage.UpdateMessageByName("menu", null);
        setRedNum();
    }

    void setRedNum()
    {
    }

    private void ls()
    {
        //取出列表数据
        dataList = GetSocialNoticeData();

        //刷新滑动列表
        ReloadToTopWithAnimation();

        //刷新结算字段
        setPageFooter();

        // The no-record text is visible only when no row survived the filters in
        // GetSocialNoticeData.
        txtNoticeRecord.gameObject.SetActive(dataList.Count <= 0);
    }

    /// <summary>
    /// 数据汇合
    /// </summary>
    /// <returns></returns>
    private List<SocialNoticeData> GetSocialNoticeData()
    {
        //信息组合
        List<SocialNoticeData> socialNoticeDataList = new List<SocialNoticeData>();
        List<user_social_fid_applyfor> applyList = DataPort.social.MakeFriend_Notice; //好友申请列表
        //未处理的请求 +
        int length = applyList?.Count ?? 0;
        // Reset here and incremented once per added row, so after the three loops it equals the
        // row count.
        messageNum = 0;
        // Sorts the shared DataPort list in place; Agree_cb_err relies on this order to find the
        // largest sortId at the end.
        applyList.Sort((x, y) => x.sortId.CompareTo(y.sortId));
        for (int i = 0; i < length; i++)
        {
            SocialNoticeData noticeData = new SocialNoticeData();
            noticeData.usfa = applyList[i];
            // sortId marks which field is set: 1 for requests, 2 for action records, 3 for gifts.
            // Rows come out grouped in that order.
            noticeData.sortId = 1;
            socialNoticeDataList.Add(noticeData);
            messageNum++;
        }

        List<user_social_action_notice> actionList = DataPort.social.Action_Notice; //行动记录后台列表
        length = actionList?.Count ?? 0;
        for (int i = 0; i < length; i++)
        {
            // Only records whose passtime is still ahead of server time are listed; a passtime
            // equal to the server time is dropped.
            if (actionList[i].passtime > Singleton.Instance.curServerTime)
            {
                SocialNoticeData noticeData = new SocialNoticeData();
                noticeData.usan = actionList[i];
                noticeData.sortId = 2;
                socialNoticeDataList.Add(noticeData);
                messageNum++;
            }
        }

        List<User_social_action_apply> giveList = DataPort.social.ActionNoticeApply; //赠送行动历史未领取列表
        length = giveList?.Count ?? 0;
        for (int i = 0; i < length; i++)
        {
            // A gift row needs both isGive false and an expiry time still ahead of server time.
            if (!giveList[i].isGive && giveList[i].time > Singleton.Instance.curServerTime)
            {
                SocialNoticeData noticeData = new SocialNoticeData();
                noticeData.usaa = giveList[i];
                noticeData.sortId = 3;
                socialNoticeDataList.Add(noticeData);
                messageNum++;
            }
        }

        return socialNoticeDataList;
    }

    /// <summary>
    /// 刷新脚标
    /// </summary>
    private void setPageFooter()
    {
        // The footer reads the label, the current accept_action count and the configured maximum;
        // with accept_action 3 and a maximum of 10, the tail is 3/10.
        pageFooter.text = Language.Get(34031) + DataPort.social.uSocial.accept_action + "/" + GameConfig.SOCIAl_ACTION_GET_NUMMAX;

        // Called with no argument, so the badge uses the messageNum counted by the latest rebuild.
        setRedTipPoint();
    }

    public void setRedTipPoint(int _messageNum = -1)
    {
        // -1 is the sentinel for keeping the stored count; any other value overwrites messageNum.
        messageNum = _messageNum == -1 ? messageNum : _messageNum;
        //红点
        if (messageNum > 0)
        {
            // The badge is the text's parent object, and it is toggled only when its state differs
            // from the wanted one.
            if (!txt_notice_amount.transform.parent.gameObject.activeSelf)
            {
                txt_notice_amount.transform.parent.gameObject.SetActive(true);
            }
        }
        else
        {
            if (txt_notice_amount.transform.parent.gameObject.activeSelf)
            {
                txt_notice_amount.transform.parent.gameObject.SetActive(false);
            }
        }

        // Counts above 9 show an asterisk, so 12 displays as * while 9 displays as 9.
        txt_notice_amount.text = messageNum > 9 ? "*" : messageNum.ToString();
    }

    /// <summary>
    /// 同意添加这个人，条目移除
    /// </summary>
    /// <param name="_id"></param>
    private void agreeDel(string _id)
    {
        // Matches by apply_id, adds the applicant's info as a friend and removes that request from
        // the shared list.
        var list = DataPort.social.MakeFriend_Notice;
        int l = list.Count;
        for (int i = 0; i < l; i++)
        {
            if (int.Parse(_id) == list[i].apply_id)
            {
                DataPort.social.AddFriend(list[i].info);
                DataPort.social.MakeFriend_Notice.Remove(list[i]);
                // Breaking right after Remove is required: the bound l was read before the
                // removal, so continuing would index past the shortened list.
                break;
            }
        }

        ls();
    }

    private void del(string id)
    {
        var list = DataPort.social.MakeFriend_Notice;
        int l = list.Count;
        for (int i = 0; i < l; i++)
        {
            // Unlike agreeDel, this matches the request's id field, not apply_id.
            if (int.Parse(id) == list[i].id)
            {
                DataPort.social.MakeFriend_Notice.Remove(list[i]);
                break;
            }
        }

        ls();
    }

    //全领
    public void OnClickAllGet()
    {
        //如果行动记录有内容，发送id集合给行动领取
        int length = DataPort.social.Action_Notice.Count;
        // Every action record id is collected, whatever its passtime, and sent as one comma-joined
        // string such as 4,7,9.
        List<string> ids = new List<string>();
        for (int i = 0; i < length; i++)
        {
            ids.Add(DataPort.social.Action_Notice[i].id.ToString());
        }

        // With no records, a tip is shown and no request is made.
        if (ids.Count <= 0)
        {
            DataPort.tip.ViewSys(Language.Get(34032));
            return;
        }

        // The callback only rebuilds the list; the new counts are read from DataPort.social.
        DataPort.social.GetAction(string.Join(",", ids.ToArray()), OnClickAllGetCB);
    }

    /// <summary>
    /// 全领回来
    /// </summary>
    /// <param name="obj"></param>
    void OnClickAllGetCB(string obj)
    {
        ls();
    }

    //全给
    public void OnClickAllGive()
    {
        // useful stays an empty array when fids is null or empty, so the friend loop below runs
        // zero times.
        var useful = new string[0];
        if (DataPort.social.uSocial.fids != null && DataPort.social.uSocial.fids != string.Empty)
        {
            useful = DataPort.social.uSocial.fids.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
        }
        var fids = new List<string>(useful); //好友 fid集合
        int length = useful.Length;
        //收尾去除已经赠送的，和筛选出没有赠送的
        List<string> RemoveAndInFid = new List<string>();
        for (int i = 0; i < length; i++)
        {
            // A friend is kept only when sendids, split on commas by ToArray, does not contain its
            // fid.
            if (!DataPort.social.uSocial.sendids.ToArray(',', true, true).Contains(fids[i]))
            {
                RemoveAndInFid.Add(fids[i]);
            }
        }

        //加入还有未领取的回执
        var notReceivedSource = DataPort.social.ActionNoticeApply; //一键回赠时的可赠送fid
        // The fid of every pending gift is added as well, without filtering on isGive or time.
        if (notReceivedSource != null)
        {
            length = notReceivedSource.Count;
            for (int i = 0; i < length; i++)
            {
                RemoveAndInFid.Add(notReceivedSource[i].fid.ToString());
            }
        }

        // Anything collected goes out as one comma-joined request. Otherwise tip 34011 is shown
        // when the player has friends, and 34012 when there are none.
        if (RemoveAndInFid.Count > 0)
        {
            DataPort.social.SendActions(string.Join(",", RemoveAndInFid.ToArray()), OnClickAllGiveCB);
        }
        else
        {
            if (useful.Length > 0)
            {
                DataPort.tip.ViewSys(Language.Get(34011));
            }
            else
            {
                DataPort.tip.ViewSys(Language.Get(34012));
            }
        }
    }

    /// <summary>
    /// 全给的回调
    /// </summary>
    void OnClickAllGiveCB()
    {
        ls();
    }
}

#region 数据结构

/// <summary>
/// One notice row. GetSocialNoticeData sets exactly one of usfa, usan and usaa, and sortId records
/// which one.
/// </summary>
public class SocialNoticeData
{
    public user_social_fid_applyfor usfa;
    public user_social_action_notice usan;
    public User_social_action_apply usaa;
    public int sortId;
}

#endregion
