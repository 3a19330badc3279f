/*
 * Fills a ladder-fight sweep result panel from an end-of-fight record. Reset stores the record,
 * draws level and experience first, and then draws the award lines and the two rank texts. The
 * return and share buttons forward to optional callbacks that the caller assigns.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class LadderFightSweepResultController : MonoBehaviour {

	private const float TIME_EXP = 1f;

    [SerializeField]
    private Text txtExpGet;
    [SerializeField]
    private Text txtLv;
    [SerializeField]
    private Text txtExp;
    [SerializeField]
    private Image imgExp;
    [SerializeField]
    private Text txtBadge;
    [SerializeField]
    private Text txtSpar;
    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private Button btnShare;
    [SerializeField]
    private Text rank;
    [SerializeField]
    private Text histroyRank;
    [SerializeField]
    private Image imgCoin;    
    [SerializeField]
    private Image imgSpar;

    private LadderFightEndVo vo;

    public System.Action onClickReturn;
    public System.Action onClickShare;

    public void Reset(LadderFightEndVo _vo)
	{
        vo = _vo;
        ViewExp();
        ViewAwake();
    }

    private void ViewAwake()
    {

        //award = "1:17900,3:10,2:1000"
        if (vo.awards.IndexOf(',') != -1)
        {
            // Only the first two comma-separated entries are used. For "1:17900,3:10,2:1000" the
            // badge shows 17900 from "1:17900" and the spar shows 10 from "3:10", and "2:1000" is
            // ignored.
            string[] a = vo.awards.Split(',');
            string b = a[0];
            string c = a[1];


            txtBadge.text = b.Split(':')[1].ToString();
            txtSpar.text = c.Split(':')[1].ToString();

           
            // Each icon path comes from the id before the colon, so "1:17900" loads the "i" icon
            // for id "1".
            string str = Func.GetURL_Ico("i", b.Split(':')[0]);
            imgCoin.sprite = Resources.Load<Sprite>(str);
            str= Func.GetURL_Ico("i", c.Split(':')[0]);
            imgSpar.sprite = Resources.Load<Sprite>(str);


        }
        else
        { 
            // With a single entry its value goes to the badge text and the spar shows 0. Both
            // icons keep whatever sprites they already had.
            txtBadge.text = vo.awards.Split(':')[1].ToString();
            txtSpar.text = "0";
        }
        rank.text = Language.Get(25028, new string[] { vo.rank.ToString() });
        histroyRank.text = Language.Get(25029, new string[] { vo.histroyRank.ToString() });
    }    

    private void ViewExp()
    {
        // The level, current experience and cap all come from the pet experience lookup on the
        // record's total experience.
        ExpInfo expInfo = DataPort.pet.GetExpInfo(vo.curExpSum, true);           

        txtExpGet.text = "0";
        txtLv.text = "Lv."+expInfo.lv;
        txtExp.text = expInfo.exp+"/"+expInfo.max;        

        // Multiplying by 1.0f forces float division, so 30 out of 120 gives a fill of 0.25.
        float f2 =  1.0f * expInfo.exp / expInfo.max;
        imgExp.fillAmount = f2;
    }

    public void OnClickReturn()
    {
        if (onClickReturn != null)
        {
            onClickReturn();
        }
    }

    public void OnClickShare()
    {
        if (onClickShare != null)
        {
            onClickShare();
        }
    }

    void OnDestroy()
	{        
        vo = null;
    }
}
