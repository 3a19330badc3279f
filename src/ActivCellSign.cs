/*
 * Draws one weekly or daily sign-in day from a Base_sign entry combined with the first user sign
 * record. setData parses the base and VIP prizes, reads that day's status, last sign mark and sign
 * count, then redraws. The redraw joins the base and VIP prizes into one reward list and picks the
 * button state. newObjCB styles each reward cell by its index, using the prizes, prizesVip and
 * statusSign that setData filled in. OnClickBtn posts the week or day sign request, and callback
 * shows any awards returned.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;
/**
 *@description: 签到的Cell
 **/
public class ActivCellSign : MonoBehaviour {


    /***标题***/
    [SerializeField]
    private LanguageLabel txt_title;
    /***奖励***/
    [SerializeField]
    private CellItemList viewAward;

    /***领取按钮***/
    [SerializeField]
    private Button btnEnter;
    [SerializeField]
    private GameObject btnGetDisable;
    /***按钮文字***/
    [SerializeField]
    private LanguageLabel txt_btn;

    [SerializeField]
    private GameObject imgComplete;

    /**** 天***/
    private int day;

    private bool isWeek;

    private Base_sign dataBase;

    private int  statusSign;


    private int markTime;
    private int signNum;

    private string[] prizes;
    private string[] prizesVip;
    // Use this for initialization
    void Start () {
        Func.SetGrey(btnGetDisable.gameObject, true, true, true);

        viewAward.newObjCB += newObjCB;

    }

    public void setData(Base_sign _baseData)
    {
        dataBase = _baseData;
        day = dataBase.day;
        // Type 0 is the weekly track; any other type uses the daily track's status, time and
        // count.
        isWeek = dataBase.type == 0 ? true : false;
        prizes = dataBase.prize.ToArray (',',true,true);
        prizesVip = dataBase.property.ToArray('|',true,true);

        string[] temStatus = isWeek ? DataPort.sign.GetDataAll()[0].weekStatus : DataPort.sign.GetDataAll()[0].daysStatus;
        markTime = isWeek ? DataPort.sign.GetDataAll()[0].weekTime : DataPort.sign.GetDataAll()[0].daysTime;
        signNum = isWeek ? DataPort.sign.GetDataAll()[0].weekSignNum : DataPort.sign.GetDataAll()[0].daysSignNum;
        // Statuses are stored per day, with day 1 at index 0, so day must be at least 1 and within
        // the array.
        string temStatusSing = temStatus[day - 1];
        statusSign = int.Parse(temStatusSing);

        updataUI();
    }

    void updataUI()
    {
        imgComplete.gameObject.SetActive(false);
        txt_title.text = isWeek ? Language.Get(17021, new string[] { day.ToString() }) : Language.Get(17022, new string[] { day.ToString() });
        var award = dataBase.prize;

        for (var i = 0 ; i < prizesVip.Length ; i++) {

            // Each VIP entry adds only its first comma field. Base prizes therefore come first and
            // VIP items follow in entry order, which is what newObjCB relies on when it maps
            // indexes back.
            award += "," + prizesVip[i].ToArray('|', true, true)[0].ToArray(',', true, true)[0]; // 一个一个的解析
        }
        
        viewAward.setData(award, ',', true, true, true);

        // Statuses 1 and 4 hide both buttons and show the completed mark. Status 0 may allow
        // signing today, and status 3 offers a make-up sign.
        if (statusSign == 1 || statusSign == 4)
        {
            imgComplete.gameObject.SetActive(true);
            btnEnter.gameObject.SetActive(false);
            btnGetDisable.gameObject.SetActive(false);
        }
        else if (statusSign == 0)
        {
            txt_btn.text = Language.Get(17023);
            txt_btn.transform.SetLocalPositionY(0);
            btnEnter.gameObject.SetActive(true);


            // Builds today as a yyyyMMdd integer; single-digit months and days get a leading zero
            // so that the integers compare in calendar order.
            System.DateTime curDate = Func.GetTime(GameVO.TIME_SERVER_TIMESTAMP.ToString());
            string month = curDate.Month.ToString().Length == 1 ? "0" + curDate.Month : curDate.Month.ToString();
            string day = curDate.Day.ToString().Length == 1 ? "0" + curDate.Day : curDate.Day.ToString();
            int newMarkTime = markTime;
            int oldMarkTime = int.Parse(curDate.Year.ToString() + month + day);
            // Signing is allowed only when the last sign mark is before today and this row is the
            // next day in sequence; for example, with signNum 2 only day 3 qualifies. The code
            // uses this.day because a local day string hides the field here.
            if (newMarkTime < oldMarkTime && signNum + 1 == this.day && statusSign == 0) //能签
            {
                btnEnter.gameObject.SetActive(true);
                btnGetDisable.gameObject.SetActive(false);
            }
            else if (statusSign == 0) //不能签了
            {
                btnEnter.gameObject.SetActive(false);
                btnGetDisable.gameObject.SetActive(true);
            }
            else {

            }
        }
        else if(statusSign == 3)//补签
        {
            txt_btn.text = Language.Get(17024);
            txt_btn.transform.SetLocalPositionY(14);
            btnEnter.gameObject.SetActive(true);
            btnGetDisable.gameObject.SetActive(false);
        }
    }

    void newObjCB(GameObject _parent , CommonCell comCell,int index)
    {
        comCell.setGrey(false, true);
        comCell.transform.SetParent(_parent.transform.FindChild("contParent"), false);
        GameObject txt = _parent.transform.Find("contTxt").gameObject;
        
        // Indexes past the base prizes map to VIP entries, whose second comma field is shown as
        // the VIP requirement; with 2 base prizes, index 3 is VIP entry 1.
        if (index >= prizes.Length)
        {
            int  tempIndex = index - prizes.Length;
            if (tempIndex < prizesVip.Length) {
                var tempTip = prizesVip[tempIndex];
                txt.gameObject.SetActive(true);
                Text str = txt.transform.Find("Text").gameObject.GetComponent<Text>();
                str.text = Language.Get(17025, new string[] { tempTip.ToArray(',', true, true)[1] });

            }else{

                // During a make-up sign, every cell that is not a VIP extra is greyed.
                if (statusSign == 3)
                {
                    comCell.setGrey(true, true);
                }
                txt.gameObject.SetActive(false);
            }
              
            }
            else
            {
                if (statusSign == 3)
                {
                    comCell.setGrey(true, true);
                }
            txt.gameObject.SetActive(false);
            }
    }

    public void OnClickBtn()
    {
        JsonData jd = new JsonData();
        if (isWeek)
        {
            SocketController.api("Sign.signWeek", jd, callback,true);
        }
        else {
            // Only the daily request carries the day; the weekly request is sent with an empty
            // body.
            jd["day"] = day;
            print("天数" + day); 
             SocketController.api("Sign.signDays", jd, callback,true);
        }
    }

    void callback(JsonData p) {
        if (p != null && p.Keys.Contains("addWards"))
        {
            DataPort.tip.ViewAwardList(p["addWards"].ToString(), null);
        }

    }

}
