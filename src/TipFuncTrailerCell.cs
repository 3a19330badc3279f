/*
 * List cell for the function preview. setData stores a row, a click callback and a selected flag;
 * updataUI shows the row's name2, the selection marker and the tipico icon; OnClick hands the row
 * to the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 功能预告Cell
/// </summary>
public class TipFuncTrailerCell : MonoBehaviour
{
    [SerializeField]
    Text txt_name;
    /// <summary>
    /// 功能图标
    /// </summary>
    [SerializeField]
    Image img;
    /// <summary>
    /// 选中图片引用
    /// </summary>
    [SerializeField]
    GameObject select;

    Base_openFunc data;
    Action<Base_openFunc> click;
    bool isSelect;
    bool isAwake = true;

    // Use this for initialization
    void Start()
    {
        //[第一次加载]的时候不做数据设置。setData 中设置过了
        updataUI();
    }

    public void setData(Base_openFunc _data, Action<Base_openFunc> _click, bool _isSelect)
    {
        isSelect = _isSelect;
        click = _click;
        data = _data;
        // The first setData call only stores values because Start draws them afterwards; every
        // later call redraws immediately.
        if (isAwake)
        {
            isAwake = false;
            return;
        }

        updataUI();
    }

    void updataUI()
    {
        txt_name.text = data.name2;
        select.gameObject.SetActive(isSelect);
        img.sprite = MainController.GetIconFunc(data.tipico);
    }

    public void OnClick()
    {
        if (click != null) click(data);
    }
}
