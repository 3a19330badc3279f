/*
 * Drives the flower record view with three tabs: received flowers with ids 1 and 2, received
 * flowers with ids 3 and 4, and the log of flowers sent. OnBeforeShow picks the starting tab from
 * the jump type passed through the view pipeline, then loads the flower log and calls UpdateUI.
 * UpdateUI builds the chosen tab's list and refreshes the send count, flower count and rank.
 * Social and user change events keep these texts current between loads and are unsubscribed in
 * OnDestroy. When a row's give flow finishes, the current tab is rebuilt.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SocialFlowerRecordController : MonoBehaviour
{
    [SerializeField]
    private SocialFlowerRecordMiddle socialFlowerRecordMiddle;

    [SerializeField]
    private Text txtSendNum;

    [SerializeField]
    private Text txtHaveFlowerNum;

    [SerializeField]
    private Text txtRank;

    [SerializeField]
    private Text txtRecordInfo;

    [SerializeField]
    private TabController tabController;

    [SerializeField]
    private GameObject RankBtn;

    /// <summary>
    /// Tab number used by OnClickTab: 1 and 2 are the received flower groups and 3 is the sent log.
    /// </summary>
    private int selectTab = 1;

    private SocialJumpType curJumpTpe;

    private bool isClick99Red;

    private void Awake()
    {
		if (DataPort.OpenBtn.isShowBtn("FlowerRank"))
		{
			RankBtn.gameObject.SetActive(true);
			txtRank.gameObject.SetActive(true);
		}
		else
		{
			RankBtn.gameObject.SetActive(false);
			txtRank.gameObject.SetActive(false);
		}

		DataPort.social.onValueChanged += onValueChanged;
        DataPort.user.onValueChanged += onValueChangedRank;
        // Rows report through the list's callback, which rebuilds the current tab so the give
        // buttons reflect the new sent state.
        socialFlowerRecordMiddle.sendFlowerCB = SendFlowerCB;
    }

    private void SendFlowerCB()
    {
        OnClickTab(selectTab);
    }

    private void onValueChangedRank(User obj)
    {
        UpdateFlower();
    }

    private void onValueChanged(user_social obj)
    {
        // The send count is shown against a fixed limit of 5; for example, send_flower 3 reads
        // "3/5".
        txtSendNum.text = Language.Get(34009, null, '#') + DataPort.social.uSocial.send_flower + "/" + 5;
    }

    public void OnBeforeShow()
    {
        object obj = UIViewPipeline.Get("SocialFlowerRecord", false);
        if (obj != null)
        {
            // Tab controller indices are one less than selectTab, so record one selects the tab at
            // index 0.
            curJumpTpe = (SocialJumpType)((int)obj);
            switch (curJumpTpe)
            {
                case SocialJumpType.FLOWERRECOEDONE:
                    selectTab = 1;
                    tabController.OnSwitchTab(0);
                    break;
                case SocialJumpType.FLOWERRECOEDTWO:
                    selectTab = 2;
                    tabController.OnSwitchTab(1);
                    break;
            }
        }
        // The list is built only after the log request answers, so the tab shows loaded data.
        DataPort.social.GetFlowerLog(UpdateUI);
    }

    public void UpdateUI()
    {
        OnClickTab(selectTab);
        onValueChanged(null);
        UpdateFlower();
    }

    public void UpdateFlower()
    {
        txtHaveFlowerNum.text = Language.Get(34054, null, '#') + DataPort.user.data.flower;
        // A rank of 0 gets its own text instead of a number.
        if (DataPort.user.data.flowerRank == 0)
        {
            txtRank.text = Language.Get(34055, null, '#');
        }
        else
        {
            txtRank.text = Language.Get(34056, null, '#') + DataPort.user.data.flowerRank;
        }
    }

    public void OnClickTab(int _selectTab)
    {
        selectTab = _selectTab;
        List<SocialFlowerRecordData> list = new List<SocialFlowerRecordData>();
        switch (selectTab)
        {
            case 1:
                int i;
                int count = DataPort.social.UserSocialFlower.Count;
                for (i = 0; i < count; i++)
                {
                    if (DataPort.social.UserSocialFlower[i].flowerid == 1 || DataPort.social.UserSocialFlower[i].flowerid == 2)
                    {
                        SocialFlowerRecordData socialFlowerRecordData = new SocialFlowerRecordData();
                        socialFlowerRecordData.userSocialFlower = DataPort.social.UserSocialFlower[i];
                        list.Add(socialFlowerRecordData);
                    }
                }
                // Negating CompareTo sorts newest first: times 100 and 200 come out as 200, then
                // 100.
                list.Sort((SocialFlowerRecordData x, SocialFlowerRecordData y) => -x.userSocialFlower.time.CompareTo(y.userSocialFlower.time));
                break;
            case 2:
                // Opening this tab marks the id 3 and 4 flowers as read on the server, at most
                // once per controller instance.
                UpdateFlowerRead();
                count = DataPort.social.UserSocialFlower.Count;
                for (i = 0; i < count; i++)
                {
                    if (DataPort.social.UserSocialFlower[i].flowerid == 3 || DataPort.social.UserSocialFlower[i].flowerid == 4)
                    {
                        SocialFlowerRecordData socialFlowerRecordData = new SocialFlowerRecordData();
                        socialFlowerRecordData.userSocialFlower = DataPort.social.UserSocialFlower[i];
                        list.Add(socialFlowerRecordData);
                    }
                }
                list.Sort((SocialFlowerRecordData x, SocialFlowerRecordData y) => -x.userSocialFlower.time.CompareTo(y.userSocialFlower.time));
                break;
            case 3:
                count = DataPort.social.UserSocialFlowerLog.Count;
                for (i = 0; i < count; i++)
                {
                    SocialFlowerRecordData d_socialFlowerRecordData = new SocialFlowerRecordData();
                    d_socialFlowerRecordData.userSocialFlowerLog = DataPort.social.UserSocialFlowerLog[i];
                    list.Add(d_socialFlowerRecordData);
                }
                list.Sort((SocialFlowerRecordData x, SocialFlowerRecordData y) => -x.userSocialFlowerLog.time.CompareTo(y.userSocialFlowerLog.time));
                break;
        }
        // Any other tab number leaves the list empty, which shows the empty-record text.
        socialFlowerRecordMiddle.dataList = list;
        socialFlowerRecordMiddle.Reload();
        txtRecordInfo.gameObject.SetActive(list.Count <= 0);
        // Red dot paths are refreshed child first, so each parent path is updated after its
        // children.
        UpdateRedMessage();
    }

    private void UpdateRedMessage()
    {
        DataPort.redMessage.UpdateMessageByName("menu/social/flowerRecord/weekAward/get", null);
        DataPort.redMessage.UpdateMessageByName("menu/social/flowerRecord/weekAward", null);
        DataPort.redMessage.UpdateMessageByName("menu/social/flowerRecord/page99", null);
        DataPort.redMessage.UpdateMessageByName("menu/social/flowerRecord/page1", null);
        DataPort.redMessage.UpdateMessageByName("menu/social/flowerRecord", null);
    }

    public void OnClickFlowerRank()
    {
        TipFlowerRanking.Show();
    }

    public void OnClickClose()
    {
        MainController.CloseUI("SocialFlowerRecord", false);
    }

    private void OnDestroy()
    {
        DataPort.social.onValueChanged -= onValueChanged;
        DataPort.user.onValueChanged -= onValueChangedRank;
    }

    private void UpdateFlowerRead()
    {
        // The flag is set before the red status check, so even when nothing is unread, the server
        // call is not attempted again on later visits to the tab.
        if (isClick99Red)
        {
            return;
        }
        isClick99Red = true;
        if(!DataPort.redMessage.GetRedStatus(RedType.Flower99))
        {
            return;
        }
        JsonData jsonData = new JsonData();
        // Sent with an empty payload. On the reply, the page red dots and the parent red dot are
        // refreshed.
        SocketController.api("Social.flowerRead", jsonData, delegate (JsonData _dd)
        {
            DataPort.redMessage.UpdateMessageByName("menu/social/flowerRecord/page1", null);
            DataPort.redMessage.UpdateMessageByName("menu/social/flowerRecord/page99", null);
            DataPort.redMessage.UpdateMessageByName("menu/social/flowerRecord", null);
        }, true);
    }
}
