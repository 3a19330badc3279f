/*
 * Lists the copy activities of one chapter in a TableView with fixed 190-unit rows. Awake wires
 * the table delegates once. OnBeforeEnter reads a User_copyActNum from the view pipeline, and
 * setData() then fetches that chapter's rows, shows the count and reloads. The delegates read
 * listData only when the table reloads.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_CopyActivList : MonoBehaviour
{


    public static Panel_CopyActivList single;

    [SerializeField]
    private LanguageLabel txt_Title;

    [SerializeField]
    private LanguageLabel txt_num;

    [SerializeField]
    private TableView view;
    [SerializeField]
    private Cell_CopyActivInfoItem cellRes; //item Cell
    private List<User_copyActivity> listData;//数据

    private User_copyActNum vo;

    void Awake()
    {
        txt_Title.text = Language.Get(43005);
        // The prototype stays hidden, and clones made from it are switched on in
        // delegateTransformOfIndex.
        cellRes.gameObject.SetActive(false); //关闭原型
        updataItemListView();
    }

    void Start()
    {
        single = this;
    }

    public void OnBeforeEnter()
    {
        var _vo = UIViewPipeline.Get("CopyActivList", false);
        if (_vo == null)
        {
            return;
        }
        // This is an exact type match, so a subclass of User_copyActNum is also rejected and the
        // panel keeps its previous data.
        if (_vo.GetType() != typeof(User_copyActNum))
        {
            return;
        }
        vo = _vo as User_copyActNum;
        setData();
    }

    public void OnAfterEnter()
    {

    }

    /// <summary>
    /// The argument is only null-checked, and any non-null value triggers a plain reload with the
    /// current listData.
    /// </summary>
    public void setData(Vo_CopySelect _vo)
    {
        if (_vo == null)
        {
            return;
        }
        updataUI();
    }
    /// <summary>
    /// 时间更新刷新
    /// </summary>
    public void updataUI()
    {
        view.ReloadData();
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
            // A recycled row is reused when one is available, otherwise the prototype is cloned.
            // Either way, the row is rebound to listData[i] with 0 as the second argument.
            RectTransform res = t.DequeueReusabelCell(i);
            Cell_CopyActivInfoItem cell;
            if (res == null)
            {
                cell = Cell_CopyActivInfoItem.Instantiate(cellRes) as Cell_CopyActivInfoItem;
                cell.gameObject.SetActive(true);
                res = cell.GetComponent<RectTransform>();
            }
            else
            {
                cell = res.gameObject.GetComponent<Cell_CopyActivInfoItem>();
            }
            cell.setData(new Vo_CellCopy(listData[i]), 0);
            return res;
        };
    }

    public void OnClickClose()
    {
        UIViewSwitcher.SetState("CopyActivList", ViewState.Hide, null, true, false, true);
    }



    private void setData()
    {
        listData = DataPort.copyAct.GetCopyBuyChapterID(vo.chapter);
        txt_num.text = vo.num + "";
        view.ReloadData();
    }

    void OnDestroy()
    {
        single = null;
    }
}
