/*
 * Works like the general chapter list but for the boar activity, with the count text formatted
 * through Language entry 24001. When the view pipeline holds no value, it falls back to
 * DataPort.copyAct's record for chapter 4. setNum lets other code update only the count label
 * without reloading any rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_CopyActivList_boar : MonoBehaviour {
    
    

    public static Panel_CopyActivList_boar single;

    [SerializeField]
    private LanguageLabel txt_Title;

    [SerializeField]
    private LanguageLabel txt_num;

    [SerializeField]
    private TableView view;
    [SerializeField]
    private Cell_CopyActivInfoItem_boar cellRes; //item Cell
    private List<User_copyActivity> listData;//数据

    private User_copyActNum vo;



    void Awake()
    {

        txt_Title.text = Language.Get(24002);
        cellRes.gameObject.SetActive(false); //关闭原型
        updataItemListView();
    }

    void Start()
    {
        single = this;
    }

    public void OnBeforeEnter()
    {
        var _vo = UIViewPipeline.Get("CopyActivList_boar", false);
        if (_vo == null)
        {
            // When no value was passed in, the record for chapter 4 is used instead. If that is
            // also null, nothing is shown or changed.
            _vo = DataPort.copyAct.GetCopyNumBuyChapter(4);
            if (_vo == null)
            {
                return;
            }
        }
        // This check also applies to the fallback value, and only an exact User_copyActNum gets
        // through.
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
    private void updataUI()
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
        // Recycled rows keep their component and are rebound. New rows are cloned from the hidden
        // prototype and activated.
        view.delegateTransformOfIndex = delegate (TableView t, int i)
        {
            RectTransform res = t.DequeueReusabelCell(i);
            Cell_CopyActivInfoItem_boar cell;
            if (res == null)
            {
                cell = Cell_CopyActivInfoItem_boar.Instantiate(cellRes) as Cell_CopyActivInfoItem_boar;
                cell.gameObject.SetActive(true);
                res = cell.GetComponent<RectTransform>();
            }
            else
            {
                cell = res.gameObject.GetComponent<Cell_CopyActivInfoItem_boar>();
            }
            cell.setData(new Vo_CellCopy(listData[i]), 0);
            return res;
        };
    }

    public void OnClickClose()
    {
        UIViewSwitcher.SetState("CopyActivList_boar", ViewState.Hide);
    }



    private void setData()
    {
        listData = DataPort.copyAct.GetCopyBuyChapterID(vo.chapter);
        // The count goes through template 24001 rather than being shown as raw text, the same as
        // in setNum.
        txt_num.text = Language.Get(24001, vo.num + "");
        view.ReloadData();
    }
    /// <summary>
    /// 设置次数
    /// </summary>
    /// <param name="num"></param>
    public void setNum(int num)
    {
        // Only the label changes, and listData and vo keep their old count.
        txt_num.text = Language.Get(24001, num + "");
    }
    

    

    void OnDestroy()
    {
        single = null;
    }
}
