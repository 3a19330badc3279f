/*
 * Shows a list of award icons in a TableView, built from a delimited award string or from an array
 * of entries. Awake hides the cell template and hooks the view's count, size and cell delegates.
 * setData rebuilds the CommonCellData list, can sort it by quality, and reloads the view. Reloads
 * are held back until Start, so data set before Start is shown from there. GetCellTransform
 * refreshes a recycled cell, reuses a CommonCell from commList by index, or clones the template,
 * then applies the display flags and fires the callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class CellItemList : MonoBehaviour
{

    [SerializeField()]
    private TableView view;
    [SerializeField()]
    private GameObject cellParent;

    /// <summary>
    /// Entries backing the view, one per award string; null until the first setData, which is why
    /// Start checks it before reloading.
    /// </summary>
    private List<CommonCellData> listIcoStrItem;
    /// <summary>
    /// Every CommonCell this component created, in creation order; GetCellTransform reuses entry i
    /// for row i when the view returns no cell, and OnDestroy clears each of them.
    /// </summary>
    private List<CommonCell> commList = new List<CommonCell>();
    private List<Transform> commParentList = new List<Transform>();

    public Action<GameObject, CommonCell, int> newObjCB;
    public Action<CommonCell> OnClickCell;
    public Action<int, CommonCell> OnUpdateCommonCell;

    public bool isSortQuality;
    /// <summary>
    /// Passed unchanged as the first argument of every view.ReloadData call.
    /// </summary>
    public int reloadType = -2;
    /// <summary>
    /// Fixed row size that GetCellSize returns for every index.
    /// </summary>
    public int height = 140;
    private bool isShowNum = true;
    private bool isShowBoarder = true;
    private bool isShowBG = true;
    public bool isShowStar = true;
    /// <summary>
    /// True until Start runs; while set, UpdateUI does nothing, so the first reload comes from
    /// Start.
    /// </summary>
    private bool isAwake = true;

    void Awake()
    {
        // Hides the template; each clone made in GetCellTransform is activated on its own.
        cellParent.gameObject.SetActive(false);


        updataView();
    }

    void Start()
    {
        isAwake = false;
        if (listIcoStrItem == null)
        {
            return;
        }
        view.ReloadData(reloadType, false);

    }

    /// <summary>
    /// Splits awards on _char, e.g. "a,b,c" with ',' gives three entries, then passes the flags to
    /// the array overload.
    /// </summary>
    public void setData(string awards, char _char = ',', bool _isShowNum = true, bool _isShowBoarder = true, bool _isShowBG = true)
    {
        string[] s = awards.ToArray(_char);
        setData(s, _isShowNum, _isShowBoarder, _isShowBG);
    }

    public void setData(string[] awards, bool _isShowNum = true, bool _isShowBoarder = true, bool _isShowBG = true)
    {
        isShowNum = _isShowNum;
        isShowBoarder = _isShowBoarder;
        isShowBG = _isShowBG;
        if (listIcoStrItem != null)
        {
            listIcoStrItem.Clear();
        }
        // A fresh list replaces the old one, so earlier entries never carry over.
        listIcoStrItem = new List<CommonCellData>();
        for (int i = 0; i < awards.Length; i++)
        {
            listIcoStrItem.Add(new CommonCellData(awards[i]));
        }

        // Sorting happens before the reload, so rows appear with the highest quality first.
        if (isSortQuality)
        {
            listIcoStrItem.Sort(softQuality);
        }

        UpdateUI();
    }

    /// <summary>
    /// Comparer for List.Sort that puts higher quality first: quality 5 against 3 returns -1, so 5
    /// comes before 3; equal qualities return 0.
    /// </summary>
    private int softQuality(CommonCellData a, CommonCellData b)
    {
        if (a.quality > b.quality)
        {
            return -1;
        }
        else if (a.quality < b.quality)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }


    void updataView()
    {
        view.delegateNumberOfCells = GetCellCount;
        view.delegateSizeOfIndex = GetCellSize;
        view.delegateTransformOfIndex = GetCellTransform;
    }

    public void CenterUI()
    {

    }

    void UpdateUI()
    {
        if (this.isAwake)
        {
            return;
        }
        // An empty list skips the reload entirely.
        if (listIcoStrItem != null && listIcoStrItem.Count > 0)
        {
            view.ReloadData(reloadType, false);
        }
    }



    void OnDestroy()
    {
        // Clears each created cell before emptying the list, then drops two of the callbacks.
        for (int i = 0; i < commList.Count; i++)
        {
            commList[i].Clear();
        }
        commList.Clear();

        this.OnUpdateCommonCell = null;
        this.newObjCB = null;
    }

    private int GetCellCount(TableView t)
    {
        return listIcoStrItem.Count;
    }

    private float GetCellSize(TableView t, int i)
    {
        return this.height;
    }

    private RectTransform GetCellTransform(TableView t, int i)
    {
        // A non-null result is a cell the view is recycling; null means this row needs a cell from
        // commList or a new clone.
        RectTransform tr = t.DequeueReusabelCell(i);
        GameObject go;
        CommonCell cl;
        if (tr == null)
        {
            // Row i is matched to the i-th created cell, and that cell's parent object is returned
            // as the row.
            if (i < commList.Count)
            {
                cl = commList[i];
                CommonCellData vo = listIcoStrItem[i];
                // Zeroing num changes the data entry itself, so the count stays hidden on later
                // refreshes of that entry too.
                if (!isShowNum)
                {
                    vo.num = 0;
                }
                cl.Data = vo;
                if (!isShowBG)
                {
                    cl.setDefaultBg(false);
                }
                else
                {
                    cl.setDefaultBg(true);
                }

                if (!isShowBoarder)
                {
                    cl.SetBoarder(false);
                }
                else
                {
                    cl.SetBoarder(true);
                }

                // The star display is only ever turned off here, never turned back on.
                if (!isShowStar)
                {
                    cl.setStar(false);
                }
                go = cl.transform.parent.gameObject;
            }
            else
            {
                // The clone becomes the row; CommonCell.Create attaches the cell under it, and the
                // cell is kept in commList for reuse by index.
                go = UnityEngine.Object.Instantiate(cellParent) as GameObject;
                go.gameObject.SetActive(true);
                CommonCellData vo = listIcoStrItem[i];
                if (!isShowNum)
                {
                    vo.num = 0;
                }
                cl = CommonCell.Create(go.transform);
                cl.Data = vo;

                // The click handler is set only on newly created cells.
                if (OnClickCell != null)
                {
                    cl.onPointerClick = OnClickCell;
                }

                if (!isShowBG)
                {
                    cl.setDefaultBg(false);
                }
                else
                {
                    cl.setDefaultBg(true);
                }

                if (!isShowBoarder)
                {
                    cl.SetBoarder(false);
                }
                else
                {
                    cl.SetBoarder(true);
                }

                if (!isShowStar)
                {
                    cl.setStar(false);
                }
                commList.Add(cl);
            }
            tr = go.GetComponent<RectTransform>();
        }
        else
        {
            go = tr.gameObject;

            // Recycled rows are refreshed in place: the flags are reapplied and the data for row i
            // replaces whatever the cell showed before.
            cl = go.GetComponentInChildren<CommonCell>();


            if (!isShowBG)
            {
                cl.setDefaultBg(false);
            }
            else
            {
                cl.setDefaultBg(true);
            }

            if (!isShowBoarder)
            {
                cl.SetBoarder(false);
            }
            else
            {
                cl.SetBoarder(true);
            }

            CommonCellData vo = listIcoStrItem[i];
            if (!isShowNum)
            {
                vo.num = 0;
            }
            cl.Data = vo;
        }

        // Both callbacks run on every path, after the cell has its data.
        if (OnUpdateCommonCell != null)
        {
            OnUpdateCommonCell(i, cl);
        }

        if (newObjCB != null)
        {
            newObjCB(go, cl, i);
        }

        return tr;
    }
}
