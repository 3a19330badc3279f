/*
 * Asks the player to confirm buying one more challenge reset for a copy section and, on
 * confirmation, requests it from the server. The constructor calls Init at once, so creating an
 * instance shows the dialog. Init reads the VIP reset cap and the section's reset count, prices
 * the next reset and builds the prompt. OnEnter is the dialog's confirm callback. It checks
 * remaining resets and spar before calling Copy.AddChallengeNum, whose reply refreshes the
 * optional Raids view.
 */
using LitJson;
using UnityEngine;

public class AddChallenge
{
    private int cost;
    private int cid;
    private int max;
    private bool isMax;

    private int copyType = 0;

    private Raids raidsUi;
    private User_copy userCopy;

    public AddChallenge(int _section, int _copyType, User_copy _userCopy, Raids _raidsUi = null)
    {
        this.cid = _section;
        this.copyType = _copyType;
        this.raidsUi = _raidsUi;
        this.userCopy = _userCopy;
        Init();
    }

    private void Init()
    {
        Base_vip baseVip = Singleton.Instance.DBH.SelectFirstDB<Base_vip>("base_vip", "lv = " + DataPort.vip.VipLv(), "");
        int resetNum = 0;
        max = baseVip.resetEliteT;

        User_copy roys = DataPort.copy.GetSection(cid);
        resetNum = roys.resetNum;


        // The price row is keyed by the 1-based number of the next reset, so a section already
        // reset twice looks up num=3.
        Base_cost_get cost_get = Singleton.Instance.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=4 and num=" + (resetNum + 1), "");
        if (cost_get != null) cost = cost_get.cost;
        else
        {
            // Without a table row, the price falls back on the reset count; for example, resetNum
            // 3 costs 50 and resetNum 12 costs 200.
            switch (resetNum)
            {
                case 0:
                case 1:
                    cost = 20;
                    break;
                case 2:
                case 3:
                case 4:
                    cost = 50;
                    break;
                case 6:
                case 7:
                case 8:
                case 9:
                    cost = 100;
                    break;
                default:
                    cost = 200;
                    break;
            }
        }
        // Remaining resets shown to the player: with max 3 and resetNum 1 this is 2, and isMax
        // becomes true because resets are still left.
        var trueResetNum = (max - resetNum);
        if (max > resetNum)
        {
            isMax = true;
        }
        else
        {
            isMax = false;
        }
        string content = GetContent(cost, trueResetNum);
        DataPort.tip.ViewAnswer(content,()=>OnEnter(),null);
    }

    private void OnEnter()
    {
        if (isMax)
        {
            if (cost <= DataPort.user.data.spar)
            {
                JsonData json = new JsonData();
                json["cid"] = cid;
                SocketController.api("Copy.AddChallengeNum",json,AddChallengeNumCb,true);
            }
            else
            {
                DataPort.tip.ViewAnswerGo(Language.Get(8),Language.Get(4),()=>MainController.OpenUI("Charge"),null);
            }
        }
        else
        {
            DataPort.tip.ViewSys(Language.Get(170),false);
        }
    }

    /** 追加挑战成功 */
    private void AddChallengeNumCb(JsonData d)
    {
        DataPort.tip.ViewSys(Language.Get(17), false);
        if (raidsUi != null)
        {
            // The section is fetched again by id so the view shows the count the server reply
            // updated.
            userCopy = DataPort.copy.GetSection(userCopy.baseData.id);
            raidsUi.ucopy = userCopy;
            raidsUi.UpdateChallengeText(userCopy.num);
        }
    }

    private string GetContent(int cost, int num)
    {
        return Language.Get(171, cost.ToString(), num.ToString());
    }
}
