/*
 * Holds an empty MonoBehaviour and AddAction, which offers the player a paid action refill as soon
 * as it is constructed. AddAction compares the VIP level's refill allowance with the refills
 * already bought. It then looks up the next refill's cost and amount in the base_cost_get table
 * and shows a confirm prompt. On confirm it checks spar, calls Main.addAction and shows the
 * awarded action from the reply callback.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;

public class AdvantureController : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}

public class AddAction
{
    private bool isMax;
    private int cost;

    public AddAction()
    {
        Init();//Pop up window prompt add action
    }

    private void Init()
    {
        string content;
        int vip = DataPort.user.data.vip;
        // Remaining refills: an allowance of 5 with 3 bought leaves 2, and zero or less counts as
        // capped.
        int vip_add_action_valu = GetTotalAddAction(vip) - DataPort.user.data.numAddAction;
        isMax = vip_add_action_valu <= 0;
        if (!isMax)//Has not reached the maximum
        {
            // Row for the next purchase, so with 3 bought the query uses type=1 and num=4.
            Base_cost_get bcg = Singleton.Instance.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=1 and num=" + (DataPort.user.data.numAddAction + 1),string.Empty);
            cost = bcg.cost;
            content = GetContent(bcg.cost,bcg.get, vip,vip_add_action_valu);
            DataPort.tip.ViewAnswer(content, OnEnter);
        }
        else//It's the biggest
        {
            content = GetContent();
            // At the cap, the prompt's extra button opens the VIP UI instead of buying.
            DataPort.tip.ViewAnswerGo(content,Language.Get(42005),()=> { MainController.OpenUI("VIP"); });
        }
    }

    private void OnEnter()
    {
        if (!isMax)
        {
            if (cost <= DataPort.user.data.spar)
            {
                SocketController.api("Main.addAction", null, AddActionCb);
            }
            else
            {
                DataPort.tip.ViewSys(Language.Get(14));
            }
        }//Otherwise, I was the most
    }

    private void AddActionCb(LitJson.JsonData d)
    {
        // Re-reads the row for the next purchase number after the reply and shows its get amount
        // as action.
        Base_cost_get bcg = Singleton.Instance.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=1 and num=" + (DataPort.user.data.numAddAction + 1), string.Empty);
        DataPort.tip.ViewAwardList("action:" + bcg.get, null);
    }

    //Total acquisition of this vip
    private int GetTotalAddAction(int vip)
    {
        Base_vip bv = DataPort.vip.SelectFirstBase(int.Parse(vip.ToString()));
        return bv.buyPhyT;
    }

    private string GetContent()
    {
        return Language.Get(42004);
    }

    private string GetContent(int cost,int action, int vip, int num)
    {
        return Language.Get(42010, new string[] { cost.ToString(),action.ToString(), vip.ToString(), num.ToString() });
    }
}
