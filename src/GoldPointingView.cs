using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Use part of the gold pointing window: uses left today, the spar one use costs and the gold it
/// gives, and the same for up to five uses at once. The server reply carries the new user values
/// and the new records, which the stores take in.
/// </summary>
public class GoldPointingView : MonoBehaviour
{
    [SerializeField]
    private Text txtCount;
    [SerializeField]
    private Text txtSpar;
    [SerializeField]
    private Text txtGold;
    [SerializeField]
    private Text txtSparMore;
    [SerializeField]
    private Text txtGoldMore;
    [SerializeField]
    private Text txtNumMore;
    [SerializeField]
    private Button btnUse;
    [SerializeField]
    private Button btnUseMore;

    /// <summary>
    /// sparGold[0] is the uses of the multi button (at most 5), sparGold[1] their spar, sparGold[2] their gold.
    /// </summary>
    private int[] sparGold;

    public void Show()
    {
        GoldPointingModel model = GoldPointingController.goldPointingModel;
        if (model == null)
            return;
        int total = model.GoldenTotal;
        int left = total - DataPort.user.data.goldenNum;
        if (left < 0)
            left = 0;
        sparGold = model.getSparGold();
        txtCount.text = left + "/" + total;
        txtSpar.text = model.NeedSpar.ToString();
        txtGold.text = model.GetGold.ToString();
        txtNumMore.text = sparGold[0].ToString();
        txtSparMore.text = sparGold[1].ToString();
        txtGoldMore.text = sparGold[2].ToString();
        Func.SetGrey(btnUse.gameObject, left <= 0, true, true);
        Func.SetGrey(btnUseMore.gameObject, sparGold[0] <= 0, true, true);
    }

    public void OnClickUse()
    {
        GoldPointingModel model = GoldPointingController.goldPointingModel;
        if (model == null)
            return;
        if (model.GoldenTotal - DataPort.user.data.goldenNum <= 0)
            return;
        toUse(1, model.NeedSpar);
    }

    public void OnClickUseMore()
    {
        GoldPointingModel model = GoldPointingController.goldPointingModel;
        if (model == null)
            return;
        sparGold = model.getSparGold();
        if (sparGold[0] <= 0)
            return;
        toUse(sparGold[0], sparGold[1]);
    }

    /// <summary>
    /// A use waits for the reply of the one before it (isRefushFinish), so a double tap sends one
    /// request.
    /// </summary>
    private void toUse(int num, int spar)
    {
        GoldPointingModel model = GoldPointingController.goldPointingModel;
        if (!model.isRefushFinish)
            return;
        if (DataPort.user.data.spar < spar)
        {
            DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), delegate
            {
                MainController.OpenUI("Charge");
            });
            return;
        }
        model.isRefushFinish = false;
        JsonData jd = new JsonData();
        jd["num"] = num;
        SocketController.api("GoldPointing.GoldPointing", jd, useCB, true);
    }

    private void useCB(JsonData p)
    {
        GoldPointingModel model = GoldPointingController.goldPointingModel;
        if (model != null)
            model.isRefushFinish = true;
        if (this == null)
            return;
        Show();
    }
}
