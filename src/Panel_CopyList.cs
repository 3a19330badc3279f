/*
 * Lists one chapter's stages of a single type (main, elite or hard) in a TableView, with a chapter
 * chest underneath. OnBeforeEnter takes a Vo_CopySelect from the pipeline. setData picks the
 * chapter, letting orderVo override it, and updataUI picks the type, falling back to main with a
 * message when that type has no stages in the chapter. Each funcClick method sets currType,
 * rebuilds listData from DataPort.copy, sorts it and points the chest at the chapter. The table
 * delegates read listData and infoType whenever the table reloads, so the tab buttons only change
 * infoType and reload.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

public class Panel_CopyList : MonoBehaviour
{
    /// <summary>
    /// 静态变量  单例
    /// </summary>
	public static Panel_CopyList single;

    /// <summary>
    /// 当前点击选择 切换战斗地图需要用
    /// </summary>
    public Vo_CopySelect selectVo;

    /// <summary>
    /// table 列表容器
    /// </summary>
    [SerializeField]
    private TableView view;

    /// <summary>
    /// table 格子 模板
    /// </summary>
    [SerializeField]
    private Cell_CopyInfoItem cellRes;

    /// <summary>
    /// 数据
    /// </summary>
    private List<Vo_CellCopy> listData;

    /// <summary>
    /// 底部 宝箱
    /// </summary>
    [SerializeField]
    private CopyBox copyBox;

    /// <summary>
    /// 关卡名称
    /// </summary>
    [SerializeField]
    private Text txt_CopyName;

    /// <summary>
    /// 精英关卡是否开放
    /// </summary>
    private bool isOpenElite;


    /// <summary>
    /// currType is the type filter used by setData(). chapterID starts at 1 until
    /// setData(Vo_CopySelect) changes it.
    /// </summary>
    private int currType = 1;
    private int chapterID = 1;

    /// <summary>
    /// Set to 0, 1 or 2 by the info, mission and award buttons and passed to every cell.
    /// </summary>
    private int infoType = 0;

    void Awake()
    {
        cellRes.gameObject.SetActive(false);
        // The table delegates are installed once here and read listData and infoType each time the
        // table reloads.
        updataItemView();
        DataPort.user.onValueChanged += updataInfo;
    }

    void updataInfo(User obj)
    {
        // Reloads only when a list has already been built.
        if (listData != null && listData.Count > 0)
        {
            view.ReloadData();
        }
    }

    void Start()
    {
        single = this;
        
        Teach.StepNext(3);
    }

    public void OnBeforeEnter()
    {
        if (CopySelectMap.single)
        {
            CopySelectMap.single.onUISetEffShow(false);
        }

        object o = UIViewPipeline.Get("Panel_CopyList");

        if (o == null)
        {
            return;
        }
        // The exact type must match, so subclasses of Vo_CopySelect are ignored.
        if (o.GetType() != typeof(Vo_CopySelect))
        {
            return;
        }
        Vo_CopySelect vo = o as Vo_CopySelect;

        setData(vo);
    }

    public void OnBeforeOut()
    {
        copyBox.gameObject.SetActive(false);
    }

    public void OnAfterEnter()
    {
        copyBox.gameObject.SetActive(true);

        if (!TeachStepManage.IsTeach())
        {
            openReadFight(listData);
        }
    }




    /// <summary>
    /// 根据章节数据切换关卡列表
    /// </summary>
    /// <param name="_vo"></param>
    public void setData(Vo_CopySelect _vo)
    {
        if (_vo == null) return;
        chapterID = _vo.chapterID;
        // orderVo's chapter wins unless it is -1.
        if (_vo.orderVo != null && _vo.orderVo.id_chapter != -1)
        {
            chapterID = _vo.orderVo.id_chapter;
        }

        selectVo = _vo;
        infoType = 0;
        updataUI();
    }

    /// <summary>
    /// update UI
    /// </summary>
    private void updataUI()
    {
        //当从副本特定进入时候 _vo.orderVo参数有数据
        if (selectVo.orderVo == null)
        {
            if (selectVo.typePass == Base_copy.TYPE_ELITE)
            {
                if (!hasOpen(Base_copy.TYPE_ELITE))
                {
                    DataPort.tip.ViewSys(Language.Get(43016));
                    OnClickMain();
                    return;
                }
                OnClickElite();
                return;
            }
            if (selectVo.typePass == Base_copy.TYPE_HARD)
            {
                if (!hasOpen(Base_copy.TYPE_HARD))
                {
                    DataPort.tip.ViewSys(Language.Get(43017));
                    OnClickMain();
                    return;
                }
                OnClickHard();
                return;
            }
            OnClickMain();
            return;
        }

        if (selectVo.orderVo.partType == Base_copy.TYPE_MAIN)
        {
            OnClickMain();
            return;
        }

        else if (selectVo.orderVo.partType == Base_copy.TYPE_ELITE)
        {
            if (!hasOpen(Base_copy.TYPE_ELITE))
            {
                DataPort.tip.ViewSys(Language.Get(43016));
                OnClickMain();
                return;
            }
            OnClickElite();

            return;
        }
        else if (selectVo.orderVo.partType == Base_copy.TYPE_HARD)
        {
            if (!hasOpen(Base_copy.TYPE_HARD))
            {
                DataPort.tip.ViewSys(Language.Get(43017));
                OnClickMain();
                return;
            }
            OnClickHard();
            return;

        }
    }

    /// <summary>
    /// 更新格子
    /// </summary>
    private void updataItemView()
    {

        view.delegateNumberOfCells = (TableView t) =>
        {
            return listData.Count;
        };

        view.delegateSizeOfIndex = (TableView t, int i) =>
        {
            // Every row has a fixed height of 187.
            return 187f;
        };

        view.delegateTransformOfIndex = (TableView t, int i) =>
        {
            // A recycled row is reused and rebound, and a new one is created only when none is
            // available.
            RectTransform rtans = t.DequeueReusabelCell(i);

            Cell_CopyInfoItem items;
            
            if (rtans == null)
            {
                items = Instantiate(cellRes);
                items.gameObject.SetActive(true);
                rtans = items.GetComponent<RectTransform>();
            }
            else
            {
                items = rtans.gameObject.GetComponent<Cell_CopyInfoItem>();
            }
            
            items.setData(listData[i], infoType);

            return rtans;
        };
        // Scrolling is disabled while teaching is active.
        view.enabled = !TeachStepManage.IsTeach();
    }


    private void openReadFight(List<Vo_CellCopy> _list)
    {
    }

    public void OnClickMain()
    {
        funcClickMain();
    }

    public void OnClickElite()
    {
        WeakTip.NextStep("copyelitebtn", false);
        funcClickElite();
    }

    public void OnClickHard()
    {
        funcClickHard();
    }

    /// <summary>
    /// 右上角关闭按钮
    /// </summary>
    public void OnClickClose()
    {
        WeakTip.NextStep("XXOOa", false);
        UIViewSwitcher.SetState("Panel_CopyList", ViewState.Hide, null, true);
        if (CopySelectMap.single)
        {
            CopySelectMap.single.onUISetEffShow(true);
        }
    }

    /// <summary>
    /// 关卡情报
    /// </summary>
    public void OnClickInfo()
    {
        WeakTip.NextStep("XXOOa", false);
        infoType = 0;
        view.ReloadData();
    }

    /// <summary>
    /// 任务
    /// </summary>
    public void OnClickMission()
    {
        WeakTip.NextStep("XXOOa", false);
        infoType = 1;
        view.ReloadData();
    }


    /// <summary>
    /// 奖励
    /// </summary>
    public void OnClickAward()
    {
        WeakTip.NextStep("XXOOa", false);
        infoType = 2;
        view.ReloadData();
    }

    /// <summary>
    /// 切换列表排行
    /// </summary>
    /// <param name="isShow"></param>
    public void cellCallBack(bool isShow)
    {

    }

    void funcClickMain()
    {
        currType = Base_copy.TYPE_MAIN;
        setData();
        // The chest uses the chapterID field, which orderVo may have set to another chapter.
        copyBox.setData(chapterID, Base_copy.TYPE_MAIN);
    }

    void funcClickElite()
    {
        currType = Base_copy.TYPE_ELITE;
        setData();
        copyBox.setData(chapterID, Base_copy.TYPE_ELITE);
    }
    void funcClickHard()
    {
        currType = Base_copy.TYPE_HARD;
        setData();
        copyBox.setData(chapterID, Base_copy.TYPE_HARD);
    }
    void setData()
    {
        // The list object is reused, so cells rebind to the same instance after it is cleared.
        if (listData == null)
        {
            listData = new List<Vo_CellCopy>();
        }
        listData.Clear();

        List<User_copy> da = DataPort.copy.GetCopyAll();

        //数据过滤
        for (int i = 0; i < da.Count; i++)
        {
            if (da[i].chapter == chapterID && da[i].copyType == currType)
            {
                //baseData临时关卡会为空
                if (da[i].baseData == null)
                {
                    continue;
                }
                listData.Add(new Vo_CellCopy(da[i]));
            }
        }

        // With no matching stages, a message is shown and the function returns. The title and
        // table are not reloaded, even though listData is now empty.
        if (listData.Count == 0)
        {
            DataPort.tip.ViewSys(Language.Get(43018));
            return;
        }
        softPass(listData);

        // After the descending sort, the last entry has the lowest pass, and its chapterName
        // becomes the title.
        txt_CopyName.text = listData[listData.Count - 1].dataBase.chapterName;
        view.ReloadData(TeachStepManage.IsTeach() ? -2 : -1);
    }

    /// <summary>
    /// Returns true as soon as any stored copy has this chapter and type, including copies with
    /// null baseData that setData() skips.
    /// </summary>
    bool hasOpen(int _type)
    {
        List<User_copy> da = DataPort.copy.GetCopyAll();

        //数据过滤
        for (int i = 0; i < da.Count; i++)
        {
            if (da[i].chapter == chapterID && da[i].copyType == _type)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 软排序 
    /// </summary>
    private void softPass(List<Vo_CellCopy> list)
    {
        // Bubble sort, descending by pass. Passes [1,3,2] become [3,1,2], then [3,2,1]. Equal
        // passes are never swapped, so they keep their order.
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = list.Count - 1; j > i; j--)
            {
                if (list[j - 1].dataBase.pass < list[j].dataBase.pass)
                {
                    Vo_CellCopy temp = list[j - 1];
                    list[j - 1] = list[j];
                    list[j] = temp;
                }
            }
        }
    }


    /// <summary>
    /// _parent is not read. The panel loads the CopySelect view, then clears selectVo through
    /// single, which Start must have assigned.
    /// </summary>
    public static void showPanel(GameObject _parent)
    {
        UIViewSwitcher.LoadToState(MainController.ContainerNormal.transform, "CopySelect", ViewState.Show);
        single.selectVo = null;
    }


    public void setShow(bool isShow)
    {
        // Nothing happens until Start has set single.
        if (single == null)
        {
            return;
        }
        this.gameObject.SetActive(isShow);
    }


    void OnDestroy()
    {
        DataPort.user.onValueChanged -= updataInfo;
        single = null;
        List<User_copy> da = DataPort.copy.GetCopyAll();

        //清空BaseData
        for (int i = 0; i < da.Count; i++)
        {
            da[i].clearBaseData();
        }
    }
}
