/*
 * Answers the IGuildPlay_Cell queries for the exchange entry. A nonzero isOpenConfineLv serves as
 * both the required level and the sort key; otherwise openLv asks OpenFunc for the level of type.
 * IsOpen always asks OpenFunc.
 */
using UnityEngine;
using LitJson;
/// <summary>
/// 交换
/// </summary>
public class IExchange_Cell : MonoBehaviour,IGuildPlay_Cell
{
    [SerializeField]
    int isOpenConfineLv;        //开启的限制等级

    [SerializeField]
    BtnFuncCellType type = BtnFuncCellType.s商店; //限制类型，有就走此类型，没有用  isOpenConfineLv 限制

    public int openLv()
    {
        int lv = 0;
        if (isOpenConfineLv == 0)
        {
            OpenFunc.IsOpen(type, out lv);
        }
        else
        {
            lv = isOpenConfineLv;
        }
        return lv;
    }

    public int openfuncID()
    {
        return 0;
    }

    public int SortB()
    {
        return isOpenConfineLv;
    }

    public bool IsOpen()
    {        
        bool isOpen = false;
        int lv = 0;
        isOpen = OpenFunc.IsOpen(type, out lv);
        return isOpen;
    }
}
