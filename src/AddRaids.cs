/*
 * Constructing the object shows a confirmation priced at 20 spar, or 50 once two adds were made;
 * confirming sends the add request if spar covers the price, otherwise offers the Charge screen.
 */
using UnityEngine;
using LitJson;

public class AddRaids
{
    private int cost;

    public AddRaids()
    {
        this.Init();
    }

    private void Init()
    {
        int raidsNum = DataPort.raids.userRaids.addRaidsNum;
        this.cost = 20;

        // For example, an addRaidsNum of 1 keeps 20, while 2 or more gives 50.
        if (raidsNum >= 2)
        {
            this.cost = 50;

        }

        string tempStr = this.GetContent(cost, 5);

        DataPort.tip.ViewAnswer(tempStr, this.OnEnter, null);
    }

    private void OnEnter()
    {
        // The check is local only, so cost equal to spar still proceeds.
        if (this.cost <= DataPort.user.data.spar) {

            SocketController.api("Raids.AddRaidsNum", null, this.AddRaidsNumCb, true);

        }
        else
        {
            DataPort.tip.ViewAnswerGo(
            Language.Get(8, null, '#')
            , Language.Get(4), () => { MainController.OpenUI("Charge");}, null);
        }

    }

    private void AddRaidsNumCb(JsonData d)
    {
        // Runs after the server replies; it only shows a message and changes no local state.
        DataPort.tip.ViewSys(Language.Get(17), false);
    }

    private string GetContent(int cost,int action)
    {
        return Language.Get(43057, new string[] { cost.ToString() , action.ToString()});
    }

}
