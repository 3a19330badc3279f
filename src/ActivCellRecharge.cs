/*
 * Shows one cumulative recharge row from a User_achieve record. setData stores the record and
 * redraws the title, a clamped progress bar and the reward list, and the claim button is
 * interactable only for status 1. Claiming goes through Achieve.getAwards with the record id, and
 * any addWards in the reply are shown as awards.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;
/**
 *@description: 累计充值
 **/
public class ActivCellRecharge : MonoBehaviour {

    /***标题***/
    [SerializeField]
    private LanguageLabel txt_title;
    /***奖励***/
    [SerializeField]
    private CellItemList viewAward;
    /***重度条****/
    [SerializeField]
    private UISliderController slide;

    /***领取按钮***/
    [SerializeField]
    private Button btnEnter;

    /***按钮文字***/
    [SerializeField]
    private LanguageLabel txt_btn;

    [SerializeField]
    private GameObject completeImg;



    /**** 天***/
    private int day;

    private bool isWeek;

    private User_achieve dataUser;

    // Use this for initialization
    void Start () {
    
    }

    public void setData(User_achieve _dataUser)
    {
        dataUser = _dataUser;
        updataUI();
    }

    /// <summary>
    /// Reads dataUser directly, so it relies on setData having stored a record first.
    /// </summary>
    private void updataUI() {

        txt_title.text = dataUser.baseData.nameRep;
        
        // Casting goal to float makes this a float division; for example, 250 of 1000 gives 0.25,
        // and values above 1 are clamped.
        float p = dataUser.progress / (float)(dataUser.baseData.goal);
        slide.fillAmount = p > 1 ? 1 : p;
        viewAward.setData(dataUser.baseData.prizes, ',', true, true, true);

        // The button always stays visible and only its interactable flag changes. Status 0 and 1
        // use text 5, and every other status uses text 15.
        if (dataUser.status == 0)
        {
            txt_btn.text = Language.Get(5);
            btnEnter.interactable = false;
        }
        else if (dataUser.status == 1)
        {
            txt_btn.text = Language.Get(5);
            btnEnter.interactable = true;
        }
        else {

            txt_btn.text = Language.Get(15);
            btnEnter.interactable = false;
        }
    }

    public void OnClickBtn()
    {
        JsonData jd = new JsonData();
        jd["id"] = dataUser.id;
        SocketController.api("Achieve.getAwards", jd, callback,true);
    }


    void callback(JsonData p) {
        if (p != null && p.Keys.Contains("addWards")) {
            DataPort.tip.ViewAwardList(p["addWards"].ToString(), null);
        }
        
    }
}
