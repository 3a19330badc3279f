using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 显示培养后的格子格式
/// </summary>
public class ResetHeroCell : MonoBehaviour
{
    /// <summary>
    /// 容器
    /// </summary>
    [SerializeField]
    private Transform cont;

    private CommonCell cell;

    private User_pet data = null;
    Action<User_pet,Transform> CB = null;
    bool isAwake = true;
    void Awake(){

    }

    // Use this for initialization
    void Start()
    {
        isAwake = false;
        updataUI();
    }

    public void setData(User_pet _data,Action<User_pet,Transform> _CB)
    {
        data = _data;
        CB = _CB;
        // Until Start has run, setData only stores the data, and Start draws it. Start clears
        // isAwake, so later calls redraw at once.
        if(isAwake){
            isAwake = true;
        }else{
            updataUI();
        }
        
    }

    private void updataUI()
    {
        if (data == null)
            return;

        if (cell == null)
        {
            // The cell is created once and then only its data is replaced.
            cell = CommonCell.Create(cont,new CommonCellData(data,0));
            cell.onPointerClick = onPointerClick;
        }
        else
        {
            cell.Data = new CommonCellData(data, 0);
        }
    }

    void onPointerClick(CommonCell obj)
    {
        if (CB != null)
            CB((User_pet)obj.Data.originData,this.transform);
    }

    void OnDestroy()
    {
        if (cell)
        {
            cell.Clear();
        }
        CB = null;
    }
}
