/*
 * Shows the dig activity's reward table and the chest that opens after enough boss runs.
 * OnBeforeEnter takes the player record from DataPort.copyDig.userVo. setData then loads every
 * base_copyActivityDig row by ascending id, reloads the TableView and calls updateUI, which sets
 * the counters, builds the chest preview cell and picks one of three chest states. OnClickBoxPrize
 * repeats the state checks, asks the server to open the chest, and on success replaces vo and runs
 * setData again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

public class Panel_CopyActivList_dig : MonoBehaviour
{
    public static Panel_CopyActivList_dig single;
    [SerializeField]
    private Text txt_title;
    [SerializeField]
    private Text txt_title2;
    [SerializeField]
    private Text txt_cost;
    [SerializeField]
    private Text txt_times;
    [SerializeField]
    private TableView view;
    [SerializeField]
    private Cell_CopyActivInfoItem_dig cellRes; //item Cell
    private List<Base_copyActivity_dig> listData;//数据

    private User_copyActivity_dig vo;

    [SerializeField]
    private Image box;//宝箱图片
    [SerializeField]
    private Sprite[] boxArr;//0宝箱1闪1一闪 2亮

    [SerializeField]
    private ParticleSystem fx_ready;

    [SerializeField]
    private ParticleSystem fx_open;

    [SerializeField]
    private GameObject BoxShow;
    [SerializeField]
    private Text BoxShow_txtName;
    [SerializeField]
    private Transform BoxShow_trans;
    /// <summary>
    /// This is set from the chest award on each updateUI call, and its Data.name supplies the
    /// preview title.
    /// </summary>
    private CommonCell BoxShow_cell;

    [SerializeField]
    private Button btn_prize;


    void Awake()
    {
        txt_title.text = Language.Get(29019);
        // The title includes the required run count, Panel_CopyActiv_dig.BossTimes.
        txt_title2.text = Language.Get(29011, Panel_CopyActiv_dig.BossTimes + "");

        cellRes.gameObject.SetActive(false); //关闭原型
        updataItemListView();
    }

    void Start()
    {
        single = this;
    }

    public void OnBeforeEnter()
    {
        vo = DataPort.copyDig.userVo;
        setData();
    }

    public void OnAfterEnter()
    {

    }



    /// <summary>
    /// 更新view的三个必须得组件的事件  
    /// </summary>
    private void updataItemListView()
    {
        view.delegateNumberOfCells = delegate (TableView t)
        {
            return listData.Count;
        };
        view.delegateSizeOfIndex = delegate (TableView t, int i)
        {
            return 190f;//返回图片的高度
        };
        view.delegateTransformOfIndex = delegate (TableView t, int i)
        {
            RectTransform res = t.DequeueReusabelCell(i);
            Cell_CopyActivInfoItem_dig cell;
            if (res == null)
            {
                cell = Cell_CopyActivInfoItem_dig.Instantiate(cellRes) as Cell_CopyActivInfoItem_dig;
                cell.gameObject.SetActive(true);
                res = cell.GetComponent<RectTransform>();
            }
            else
            {
                cell = res.gameObject.GetComponent<Cell_CopyActivInfoItem_dig>();
            }
            cell.setData(listData[i], 0);
            return res;
        };
    }

    private void setData()
    {
        // The empty filter selects all rows, and the list is read again from the database on every
        // call.
        listData = Singleton.Instance.DBH.SelectDB<Base_copyActivity_dig>("base_copyActivityDig", string.Empty, "id ASC");
        view.ReloadData();
        updateUI();
    }

    private void updateUI()
    {
        // Progress is shown as runs over required runs, for example "2/3".
        txt_times.text = vo.num + "/" + Panel_CopyActiv_dig.BossTimes;
        // N0 gives grouped digits with no decimals, for example 12345 as "12,345" under an English
        // culture.
        txt_cost.text = vo.baseData.costChange.ToString("N0") + string.Empty;

        //宝箱
        BoxShow_cell = CommonCell.Create(BoxShow_trans, new CommonCellData(vo.baseData.award_Box));
        BoxShow_txtName.text = BoxShow_cell.Data.name;
        // Three states are checked in this order: already opened (isBox 1, sprite 2, frozen,
        // button greyed), not enough runs (sprite 0, frozen, greyed), and ready (sprite 1,
        // animating, effects on, button active). Testing isBox first keeps an opened chest dim
        // even when num has reached BossTimes. For example, with BossTimes 3, num 3 and isBox 0,
        // the ready branch is taken.
        if (vo.isBox == 1)
        {
            box.sprite = boxArr[2];
            box.gameObject.GetComponent<Animator>().PlayInFixedTime("baoxiang_open");
            box.gameObject.GetComponent<Animator>().speed = 0;                 //0静止
            box.gameObject.SetActive(true);

            fx_open.gameObject.SetActive(false);
            fx_ready.gameObject.SetActive(false);

            btn_prize.interactable = false;
            Func.SetGrey(btn_prize.gameObject, true);
        }
        else if (vo.num < Panel_CopyActiv_dig.BossTimes)
        {
            box.sprite = boxArr[0];
            box.gameObject.GetComponent<Animator>().PlayInFixedTime("baoxiang_open");
            box.gameObject.GetComponent<Animator>().speed = 0;
            box.gameObject.SetActive(true);

            fx_open.gameObject.SetActive(false);
            fx_ready.gameObject.SetActive(false);

            btn_prize.interactable = false;
            Func.SetGrey(btn_prize.gameObject, true);
        }
        else
        {
            box.sprite = boxArr[1];
            box.gameObject.GetComponent<Animator>().speed = 1;
            box.gameObject.SetActive(true);

            fx_open.gameObject.SetActive(true);
            fx_ready.gameObject.SetActive(true);
            btn_prize.interactable = true;
            Func.SetGrey(btn_prize.gameObject, false);

        }
    }


    public void OnClickClose()
    {
        // Reopens the dig panel under the same parent with its pipeline value, then hides this
        // list.
        UIViewSwitcher.LoadToState(base.transform.parent, "CopyActiv_dig", ViewState.Show, UIViewPipeline.Get("CopyActiv_dig"));
        UIViewSwitcher.SetState("CopyActivList_dig", ViewState.Hide);
    }

    //指引
    public void OnClickHelp()
    {
        DataPort.tip.ViewExplain(Panel_CopyActiv_dig.Explain);
    }


    /// <summary>
    /// 展示宝箱介绍
    /// </summary>
    public void OnClickBoxShow()
    {
        BoxShow.SetActive(true);
    }
    /// <summary>
    /// 关闭宝箱介绍
    /// </summary>
    public void OnClickBoxHide()
    {
        BoxShow.SetActive(false);
    }

    /// <summary>
    /// 开启宝箱
    /// </summary>
    public void OnClickBoxPrize()
    {
        // These checks mirror the greyed states in updateUI and show a message for each case.
        if (vo.num < Panel_CopyActiv_dig.BossTimes)
        {
            DataPort.tip.ViewSys(Language.Get(29012));
            return;
        }
        if (vo.isBox == 1)
        {
            DataPort.tip.ViewSys(Language.Get(29013));
            return;
        }

        JsonData jd = new JsonData();
        jd["copyID"] = vo.copyID;

        // The callback acts only on a reply carrying ok equal to 1. It then rebuilds vo from
        // "user_copyActivityDig" and runs setData again so the table and chest state refresh.
        // Finally it closes the preview and shows the "award" text as a tip.
        SocketController.api("CopyActivityDig.GetBoxPrize", jd, delegate (JsonData p)
        {
            if (((IDictionary)p).Contains("ok"))
            {
                if ((int)p["ok"] != 1)
                {
                    return;
                }
                vo = new User_copyActivity_dig(p["user_copyActivityDig"]);
                setData();
                BoxShow.SetActive(false);
                DataPort.tip.ViewTipUp((string)p["award"]);
            }
        }, true);
    }



    void OnDestroy()
    {
    }
}
