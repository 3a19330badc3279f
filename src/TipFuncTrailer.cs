/*
 * Show passes the list through UIViewPipeline while loading the view, and OnBeforeEnter reads it
 * back and selects the first entry. Each selection redraws the large name, info and icon and
 * refreshes every cell.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 功能预告: the functions the next levels open, one TipFuncTrailerCell each; the selected one's
/// name, icon and info are shown large.
/// </summary>
public class TipFuncTrailer : MonoBehaviour
{
    [SerializeField]
    TipFuncTrailerCell prefCell;
    [SerializeField]
    Transform container;
    [SerializeField]
    Text txt_name;
    [SerializeField]
    Text txt_info;
    [SerializeField]
    Image img;

    List<Base_openFunc> list;
    /// <summary>
    /// Cells are pooled across selections and created only when the list outgrows the pool.
    /// </summary>
    List<TipFuncTrailerCell> cells = new List<TipFuncTrailerCell>();
    Base_openFunc selected;

    public static void Show(Transform parent, List<Base_openFunc> list)
    {
        UIViewSwitcher.LoadToState(parent, UIViewName.TIP_FUNC_TRAILER, ViewState.Show, list);
    }

    public void OnBeforeEnter()
    {
        list = UIViewPipeline.Get(UIViewName.TIP_FUNC_TRAILER) as List<Base_openFunc>;
        // A missing or empty list leaves the view untouched.
        if (list == null || list.Count == 0)
        {
            return;
        }
        OnSelect(list[0]);
    }

    void OnSelect(Base_openFunc data)
    {
        selected = data;
        txt_name.text = data.name2;
        txt_info.text = data.info;
        img.sprite = MainController.GetIconFunc(data.tipico);
        for (int i = 0; i < list.Count; i++)
        {
            if (i >= cells.Count)
            {
                TipFuncTrailerCell cell = Object.Instantiate(prefCell);
                cell.transform.SetParent(container, false);
                cell.gameObject.SetActive(true);
                cells.Add(cell);
            }
            // Passing OnSelect lets a tap on a cell select it; the flag marks the selected entry
            // by reference equality.
            cells[i].setData(list[i], OnSelect, list[i] == selected);
        }
    }

    public void OnClickClose()
    {
        MainController.CloseUI(UIViewName.TIP_FUNC_TRAILER, true);
    }
}
