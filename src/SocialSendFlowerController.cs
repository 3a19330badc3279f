/*
 * Shows a friend's head, name, fight value and flower total, together with the user's social
 * value, in the send flower view, and lists every flower from the base_flower table. The friend
 * info comes from Data or, when Data is unset, from the view pipeline entry the caller passed. The
 * title hint names the next type 2 title whose condition the user's social value has not yet
 * reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SocialSendFlowerController : UIViewController<SocialBLL.SocialFriendInfo>
{
    [SerializeField]
    private GameObject head;

    [SerializeField]
    private Text txtSendFlowerNum;

    [SerializeField]
    private Text txtSocialNum;

    [SerializeField]
    private Text txtSocialInfo;

    [SerializeField]
    private Text txtSocialTitleInfo;

    [SerializeField]
    private Text txtName;

    [SerializeField]
    private Text txtFight;

    [SerializeField]
    private Text txtFlower;

    [SerializeField]
    private SocialSendFlowerMiddle socialGiveFlowerMiddle;

    private CommonCell commonCell;

    private Base_title baseTitle;

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
        if (Data == null)
        {
            // The flower record cell passes the friend info as this pipeline value.
            Data = (SocialBLL.SocialFriendInfo)UIViewPipeline.Get("SocialSendFlower", false);
        }
    }

    public override void UpdateUI()
    {
        Base_pet pet = DataPort.pet.SelectFirstBase(data.iconId);
        if (baseTitle == null)
        {
            // Cached once found, so later refreshes keep the same title even if the social value
            // grows.
            baseTitle = DataPort.title.GetBaseTitle.Find((Base_title p) => p.type == 2 && p.condition > DataPort.user.data.social);
        }
        if (pet != null && commonCell == null)
        {
            commonCell = CommonCell.Create(head.transform);
        }
        if (commonCell != null)
        {
            CommonCellData param = new CommonCellData(pet, 0);
            param.lv = data.lv;
            commonCell.Data = param;
            // The handler is removed before it is added, so repeated refreshes keep a single
            // click handler. The cell is only used once it exists.
            commonCell.onPointerClick -= click;
            commonCell.onPointerClick += click;
        }
        txtName.text = data.name;
        txtFight.text = Language.Get(34016, null, '#') + data.fight;
        txtSocialInfo.text = Language.Get(34039, null, '#');
        txtSendFlowerNum.text = Language.Get(34040, null, '#') + DataPort.social.uSocial.send_flower + "/" + 5;
        txtFlower.text = data.flower.ToString();
        txtSocialNum.text = DataPort.user.data.social.ToString();
        // When the user has passed every type 2 condition, the last type 2 title in the list is
        // shown instead.
        if (baseTitle == null)
        {
            List<Base_title> list = DataPort.title.GetBaseTitle.FindAll((Base_title p) => p.type == 2);
            baseTitle = list[list.Count - 1];
        }
        txtSocialTitleInfo.text = Language.Get(34041, new string[]
        {
            baseTitle.condition.ToString(),
            baseTitle.name
        }, '#');
        // The friend info goes to the list first, so each cell can read it before being filled.
        socialGiveFlowerMiddle.data = data;
        // The condition "1" selects every row of the table.
        socialGiveFlowerMiddle.dataList = Singleton.Instance.DBH.SelectDB<Base_flower>("base_flower", "1", string.Empty);
        socialGiveFlowerMiddle.Reload();
    }

    private void DelayTime()
    {
        // With three flowers or fewer, vertical scrolling is turned off.
        if (socialGiveFlowerMiddle.dataList.Count <= 3)
        {
            socialGiveFlowerMiddle.tbView.vertical = false;
        }
    }

    private void click(CommonCell item)
    {
        TipUserInfoVo tipUserInfoVo = new TipUserInfoVo();
        tipUserInfoVo.uid = data.uid.ToString();
        DataPort.tip.ViewUserInfo(tipUserInfoVo);
    }

    public void OnClickClose()
    {
        MainController.CloseUI("SocialSendFlower", false);
    }

    public void OnClickTitle()
    {
        MainController.OpenUI("title", MainController.ContainerTop, "flower", true, false, null);
    }

    private void OnDestroy()
    {
        if (commonCell != null)
        {
            commonCell.Clear();
        }
        commonCell = null;
    }
}
