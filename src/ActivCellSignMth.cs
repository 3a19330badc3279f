/*
 * Shows one day of the 30-day purchased sign-in as a single reward cell, with a VIP tag when the
 * day carries one. setData reads the day's status from the first user sign record and redraws. The
 * cell is created once, reused on later redraws and cleared in OnDestroy. A claimed day is greyed
 * and shows the completed mark, while the next unsigned day may turn on the fxSelect highlight.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

// 30天购买的活动
public class ActivCellSignMth : MonoBehaviour {

    [SerializeField]
    private GameObject vipLabe;

    [SerializeField]
    private Text txt_Vip;

    [SerializeField]
    private GameObject imgComplete;

    [SerializeField]
    private GameObject cellParent;

    [SerializeField]
    private GameObject fxSelect; // 闪烁

   private Base_sign data;

   private User_sign userData;

   private int status;

   private CommonCell cell;

	// Use this for initialization
	void Start () {
    
	}

    public void setData(Base_sign _data) {

        gameObject.SetActive(true);

        data = _data;
        userData = DataPort.sign.GetDataAll()[0];
        status = userData.GetStatusDaysBuyMth(data.day);

        updataUI();
    }

    private void updataUI() {

        fxSelect.gameObject.SetActive(false);
        string prize = string.Empty;

        // A property of the form prize,level replaces the base prize and puts the level in the VIP
        // tag; a property with a single field falls back to the base prize.
        if (data.property != null && data.property != string.Empty && !data.property.Equals(" "))
        {
            string[] tem = data.property.ToArray(',', true, true);
            if (tem.Length > 1)
            {
                prize = tem[0];
                    txt_Vip.text = Language.Get(17025, new string[] { tem[1] });
                    vipLabe.gameObject.SetActive(true);
            }
            else {
                prize = data.prize;
                vipLabe.gameObject.SetActive(false);
            }
        }else{
            prize = data.prize;
            vipLabe.gameObject.SetActive(false);
        }

        CommonCellData cellData = new CommonCellData(prize, 0);

        if (cell == null) {
            cell = CommonCell.Create(cellParent.transform);
        }

        cell.Data = cellData;

        if ( status == 1 || status == 4 )
        {
            cell.setGrey(true, true);
			imgComplete.gameObject.SetActive (true);
        }
        else  {

            // Only the row right after the last signed day is considered for the highlight, for
            // example day 8 when mthSignNum is 7.
            if (status == 0 && DataPort.sign.data.mthSignNum == (data.day - 1) ) {

				bool formerIsBou = false;

				int markTime = DataPort.sign.data.daysTime;

				System.DateTime curDate = Func.GetTime(GameVO.TIME_SERVER_TIMESTAMP.ToString());
				string month = curDate.Month.ToString().Length == 1 ? "0" + curDate.Month : curDate.Month.ToString();
				string day = curDate.Day.ToString().Length == 1 ? "0" + curDate.Day : curDate.Day.ToString();
				int newMarkTime = int.Parse(curDate.Year.ToString() + month + day); // 新的时间
				
				int oldMarkTime = markTime;// 上一次签到的时间戳

				bool isSameDay = oldMarkTime >= newMarkTime;	//上一次的时间和新的时间相比，和最后补签一次的说明最后补签时间是今天

				// A last sign mark before today means today is still unsigned, so the row is
				// highlighted.
				if (isSameDay == false)
				{
					formerIsBou = true;
				}
				else
				{
					// This local data hides the Base_sign field within this block; its signNum is
					// the make-up allowance for the player's VIP level.
					Base_vip data = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);// 获得最大补签次数
					
					int minVipLevel = data.signNum - DataPort.sign.data.signNum;
					
					// Gap between today's day of month and the signed count; for example, day 10
					// with 7 signed gives 3. Since today is already signed in this branch, any gap
					// of 1 or more highlights the row while make-up signs remain.
					int timeInter = curDate.Day - DataPort.sign.data.mthSignNum;
					
					if (timeInter > 1 || (timeInter == 1 && isSameDay == true))
					{
						if (minVipLevel > 0) // 没补完
						{
							formerIsBou = true;
						}
					}
				}

				if (formerIsBou) {
					fxSelect.gameObject.SetActive (true);
				}
            }

            imgComplete.gameObject.SetActive(false);
            cell.setGrey(false, true);

        }
    }

    void OnDestroy()
    {
        if(cell != null)
        {
            cell.Clear();
        }
        cell = null;
    }
}
