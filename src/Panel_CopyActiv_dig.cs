/*
 * Shows a dig activity panel whose state comes from the server and is held in DataPort.copyDig.
 * OnBeforeEnter asks for the initial state, loads the reply and calls setData, which forwards to
 * updateUI. updateUI fills sixteen grid cells, the cost and count labels, the reward list, the
 * double tip and the chest. The chest-prize and refresh actions send the copyID, load the returned
 * state and redraw through the same path. OnDestroy restores the map effects, destroys the cells
 * and removes the change listener.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

public class Panel_CopyActiv_dig : MonoBehaviour {
    /// <summary>
    /// Assigned in OnBeforeEnter, so it stays null until the panel has been entered once.
    /// </summary>
    public static Panel_CopyActiv_dig single;
    [SerializeField]
    Text txt_title;
    [SerializeField]
    Text txt_title2;
    [SerializeField]
    Text txt_cost;
    [SerializeField]
    Text txt_times;
    [SerializeField]
    Cell_CopyActiv_dig pref;
    [SerializeField]
    Transform content;
    [SerializeField]
    Image box;
    [SerializeField]
    Sprite[] boxArr;
    [SerializeField]
    ParticleSystem fx_ready, fx_open;
    public List<Cell_CopyActiv_dig> listCopy = new List<Cell_CopyActiv_dig>();
    [SerializeField]
    GameObject tip;
    [SerializeField]
    Text txt_num;
    [SerializeField]
    CellItemList cellItemList;
    [SerializeField]
    GameObject BoxShow;
    [SerializeField]
    Text BoxShow_txtName;
    [SerializeField]
    Transform BoxShow_trans;
    CommonCell BoxShow_cell;
    [SerializeField]
    Button btn_prize;
    [SerializeField]
    Text txt_refresh;


    /// <summary>
    /// Explain is the id that OnClickHelp passes to ViewExplain. BossTimes is the count that num
    /// must reach before the chest can be claimed, and it is also the divisor shown in the times
    /// label, so num 7 reads "7/15".
    /// </summary>
    static public int Explain = 3;
    static public int BossTimes = 15;

    void Awake()
    {
        // Paired with the unsubscribe in OnDestroy. The handler is empty, so redraws happen only
        // through explicit setData calls.
        DataPort.copyDig.onValueChanged += OnValueChanged;
    }

    void OnValueChanged(User_copyActivity_dig ucd)
    {
       
    }

    /// <summary>
    /// Number of grid cells. updateUI reads listCopy[0] to listCopy[15], so the first build must
    /// create all of them.
    /// </summary>
    int total = 16;
    public void OnBeforeEnter()
    {
        // Map effects are hidden while this panel is open, and OnDestroy turns them back on.
        if (CopySelectMap.single)
        {
            CopySelectMap.single.onUISetEffShow(false);
        }
        single = this;
        SocketController.api("CopyActivityDig.initCopyActivity", null, (data) =>
        {
            // State is loaded and drawn only when the reply carries this key. Otherwise the panel
            // keeps whatever it showed before.
            if (((IDictionary)data).Contains("user_copyActivityDig"))
            {
                DataPort.copyDig.Load(data["user_copyActivityDig"]);
                setData();
            }
        });

    }

    public void updateUI()
    {
        // Nothing is drawn until state has been loaded.
        if (DataPort.copyDig.userVo != null)
        {
            // The first call creates the cells under content and shows the container. Later calls
            // only rebind the existing cells to the new state.
            if (listCopy.Count == 0)
            {
                for (int i = 0; i < total; i++)
                {
                    var cell = GameObject.Instantiate(pref);
                    cell.transform.SetParent(content, false);
                    listCopy.Add(cell);
                    listCopy[i].setData(DataPort.copyDig.userVo, i);
                }
                content.gameObject.SetActive(true);
            }
            else
            {
                for (int i = 0; i < total; i++)
                {
                    listCopy[i].setData(DataPort.copyDig.userVo, i);
                }
            }

            // "N0" prints whole numbers with group separators in the current culture, for example
            // 12500 as "12,500".
            txt_cost.text = DataPort.copyDig.userVo.baseData.costDig.ToString("N0") + string.Empty;
            txt_refresh.text = Language.Get(29006, new string[] { DataPort.copyDig.userVo.baseData.costRefresh.ToString("N0") });

            txt_title.text = DataPort.copyDig.userVo.baseData.name;
            txt_title2.text = Language.Get(29011, new string[] { BossTimes.ToString() });
            txt_times.text = DataPort.copyDig.userVo.num + "/" + BossTimes;

            //奖励    
            cellItemList.setData(DataPort.copyDig.userVo.baseData.awardShow);
            // The tip shows only when isDouble is 1 and refresh is above zero. Every other
            // combination hides it.
            if (DataPort.copyDig.userVo.isDouble == 1)
            {
                if (DataPort.copyDig.userVo.refresh > 0)
                {
                    tip.SetActive(true);
                    txt_num.text = Language.Get(29008, new string[] { DataPort.copyDig.userVo.refresh.ToString("N0") });
                }
                else
                {
                    tip.SetActive(false);
                }
            }
            else
            {
                tip.SetActive(false);
            }

            //宝箱奖励
            BoxShow_cell = CommonCell.Create(BoxShow_trans, new CommonCellData(DataPort.copyDig.userVo.baseData.award_Box));
            BoxShow_txtName.text = BoxShow_cell.Data.name;

            // The chest has three looks. Once claimed (isBox 1) it uses boxArr[2]. Before num
            // reaches BossTimes it uses boxArr[0]. In both cases the animator speed is 0, the
            // effects are off and the button is greyed. Otherwise it uses boxArr[1] with the
            // animation running, both effects on and the button enabled.
            if (DataPort.copyDig.userVo.isBox == 1)
            {
                box.sprite = boxArr[2];
                box.gameObject.GetComponent<Animator>().PlayInFixedTime("baoxiang_open");
                box.gameObject.GetComponent<Animator>().speed = 0;
                box.gameObject.SetActive(true);

                fx_open.gameObject.SetActive(false);
                fx_ready.gameObject.SetActive(false);
                btn_prize.interactable=false;
                btn_prize.gameObject.SetGrey(true);
            }
            else
            {
                if (DataPort.copyDig.userVo.num < BossTimes)
                {
                    box.sprite = boxArr[0];
                    box.gameObject.GetComponent<Animator>().PlayInFixedTime("baoxiang_open");
                    box.gameObject.GetComponent<Animator>().speed = 0;
                    box.gameObject.SetActive(true);
                    
                    fx_open.gameObject.SetActive(false);
                    fx_ready.gameObject.SetActive(false);
                    btn_prize.interactable=false;
                    btn_prize.gameObject.SetGrey(true);
                }
                else
                {
                    box.sprite = boxArr[1];
                    box.gameObject.GetComponent<Animator>().speed = 1;
                    box.gameObject.SetActive(true);
                    
                    fx_open.gameObject.SetActive(true);
                    fx_ready.gameObject.SetActive(true);
                    btn_prize.interactable=true;
                    btn_prize.gameObject.SetGrey(false);
                }
            }
        }

    }

    public void setData()
    {
        updateUI();
    }

    public void OnClickClose()
    {
        UIViewSwitcher.SetState("CopyActiv_dig", ViewState.Hide, null, true);
        
    }

    public void OnClickBoxShow()
    {
        BoxShow.SetActive(true);
    }

    public void OnClickBoxHide()
    {
        BoxShow.SetActive(false);
    }

    public void OnClickChange()
    {
        UIViewSwitcher.LoadToState(transform.parent, "CopyActivList_dig", ViewState.Show, UIViewPipeline.Get("CopyActivList_dig", false));
        UIViewSwitcher.SetState("CopyActiv_dig", ViewState.Hide, null, true);
    }

    public void OnClickHelp()
    {
        DataPort.tip.ViewExplain(Explain);
    }

    public void OnClickBoxPrize()
    {

        // These client-side checks match the button states set in updateUI, so a blocked claim
        // shows a message and sends no request.
        if (DataPort.copyDig.userVo.num < BossTimes)
        {
            DataPort.tip.ViewSys(Language.Get(29012));
            return;
        }
        if(DataPort.copyDig.userVo.isBox == 1)
        {
            DataPort.tip.ViewSys(Language.Get(29013));
            return;
        }

        JsonData jd = new JsonData();
        jd["copyID"] = DataPort.copyDig.userVo.copyID;
        SocketController.api("CopyActivityDig.GetBoxPrize", jd, (p) =>
        {
            if (((IDictionary)p).Contains("ok"))
            {
                // Only ok == 1 loads the new state, redraws, closes the preview and shows the
                // award text. Any other reply leaves the panel unchanged.
                if ((int)p["ok"] == 1)
                {
                    DataPort.copyDig.Load(p["user_copyActivityDig"]);
                    setData();

                    BoxShow.SetActive(false);

                    DataPort.tip.ViewTipUp((string)p["award"]);
                }
            }
        });
    }
    /// <summary>
    /// 刷新
    /// </summary>
    public void OnClickRefresh()
    {
        // The gold check compares against costRefresh, the same cost the label built in updateUI
        // shows.
        if (DataPort.user.data.gold < DataPort.copyDig.userVo.baseData.costRefresh)
        {
            DataPort.tip.ViewSys(Language.Get(29014));
            return;
        }
        // A request goes out at once when checkStatus finds nothing worth warning about. Otherwise
        // a confirm dialog runs refreshCopyActivity only on enter.
        if (!checkStatus())
        {
            refreshCopyActivity();
        }
        else
        {
            TipDialogVo vo = new TipDialogVo();
            vo.content = Language.Get(29015);
            vo.isAnswer = true;
            vo.enterBtnName = Language.Get(29016);
            vo.cancelBtnName = Language.Get(29017 );
            vo.onEnter = refreshCopyActivity;
            DataPort.tip.ViewDialog(vo);

        }
    }
    /// <summary>
    ///检查状态，是否需要询问刷新
    /// </summary>
    /// <returns></returns>
    private bool checkStatus()
    {
        bool isDialog = false;
        // The loop runs over typeArr and reads statusArr at the same index, so statusArr must be
        // at least as long. Both arrays hold numeric strings, and int.Parse throws on anything
        // else. For example, typeArr ["1","3"] with statusArr ["1","1"] does not match at index 0,
        // matches at index 1 (type 3, status 1) and returns true.
        for (int i = 0; i < DataPort.copyDig.userVo.typeArr.Length; i++)
        {
            if (int.Parse(DataPort.copyDig.userVo.statusArr[i]) == 0)
            {
                isDialog = true;
                break;
            }
            else if (int.Parse(DataPort.copyDig.userVo.typeArr[i]) == 1 && int.Parse(DataPort.copyDig.userVo.statusArr[i]) == 2)
            {
                isDialog = true;
                break;
            }
            else if (int.Parse(DataPort.copyDig.userVo.typeArr[i]) == 2 || int.Parse(DataPort.copyDig.userVo.typeArr[i]) == 3)
            {
                if (int.Parse(DataPort.copyDig.userVo.statusArr[i]) == 1)
                {
                    isDialog = true;
                    break;
                }
            }
        }

        return isDialog;

    }
    /// <summary>
    /// Sends the refresh request. On ok == 1 it loads and redraws, then shows the added rewards
    /// only when addWards is present and not empty.
    /// </summary>
    private void refreshCopyActivity()
    {
        JsonData jd = new JsonData();
        jd["copyID"] = DataPort.copyDig.userVo.copyID;
        SocketController.api("CopyActivityDig.RefreshCopyActivity", jd, (p) =>
        {
            if (((IDictionary)p).Contains("ok"))
            {
                if ((int)p["ok"] == 1)
                {
                    DataPort.copyDig.Load(p["user_copyActivityDig"]);
                    setData();
                    if (((IDictionary)p).Contains("addWards") && !((string)p["addWards"]).Equals(string.Empty))
                    {
                        DataPort.tip.ViewAwardList((string)p["addWards"]);
                    }
                }
            }
        });
    }

    void OnDestroy()
    {
        // The list is cleared and set to null after its cells are destroyed, so the panel cannot
        // rebuild from it afterwards.
        WeakTip.onClickBtnNext(null, "DigClose");
        if (CopySelectMap.single)
        {
            CopySelectMap.single.onUISetEffShow(true);
        }
        foreach (Cell_CopyActiv_dig cell in listCopy)
        {
            GameObject.Destroy(cell.gameObject);
        }

        DataPort.copyDig.onValueChanged -= OnValueChanged;
        listCopy.Clear();
        listCopy = null;
    }
}
