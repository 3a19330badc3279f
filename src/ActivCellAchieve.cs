/*
 * Shows one achievement row from a User_achieve record: its title, a progress bar, the reward list
 * and a claim button whose state follows the record's status. setData stores the record and
 * redraws, and Start greys the disabled button copy before redrawing as well. OnClickBtn sends the
 * record id to Achieve.getAwards, and callback shows any addWards in the reply as an award list.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;
/**
 *@description: 成就
 **/
public class ActivCellAchieve : MonoBehaviour {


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
    [SerializeField]
    private GameObject btnGetDisable;
    /***按钮文字***/
    [SerializeField]
    private LanguageLabel txt_btn;
    [SerializeField]
    private LanguageLabel txt_btnDisable;
    /**** 天***/
    private int day;

    private bool isWeek;

    private User_achieve dataUser;

 
    void Awake()
    {

    }
	// Use this for initialization
	void Start () {
        Func.SetGrey(btnGetDisable.gameObject, true, true, true);
        updataUI();
	}

    public void setData(User_achieve _dataUser)
    {
        dataUser = _dataUser;
        updataUI();
    }

    private void updataUI() {
        // Lets Start run before setData has supplied a record without touching null data.
        if (dataUser == null) return;
        txt_title.text = dataUser.baseData.nameRep;
        // Both operands are floats, so 3 of 5 gives 0.6 rather than integer 0, and overshoot such
        // as 7 of 5 is clamped to a full bar below.
        float p = (float)dataUser.progress / (float)(dataUser.baseData.goal);
        slide.fillAmount = p > 1 ? 1 : p;
        viewAward.setData(dataUser.baseData.prizes, ',', true, true, true);

        // Only status 1 shows the active claim button. Status 0 and every other value show the
        // greyed copy, and any status other than 0 and 1 switches the label to text 15.
        if (dataUser.status == 0)
        {
            txt_btn.text = Language.Get(5);
            btnEnter.gameObject.SetActive(false);
            btnGetDisable.gameObject.SetActive(true);
           
        }
        else if (dataUser.status == 1)
        {
            txt_btn.text = Language.Get(5);
            btnEnter.gameObject.SetActive(true);
            btnGetDisable.gameObject.SetActive(false);
        }
        else { 
            txt_btn.text = Language.Get(15);
            btnEnter.gameObject.SetActive(false);
            btnGetDisable.gameObject.SetActive(true);
        }

        // Copies the label onto the greyed copy so that both buttons always read the same.
        txt_btnDisable.text = txt_btn.text;
    }

    public void OnClickBtn()
    {
        JsonData jd = new JsonData();
        jd["id"] = dataUser.id;
        SocketController.api("Achieve.getAwards", jd, callback, true);
    }


    void callback(JsonData p)
    {
        if(p != null && p.Keys.Contains("addWards"))
        DataPort.tip.ViewAwardList(p["addWards"].ToString(), null);
    }

}
