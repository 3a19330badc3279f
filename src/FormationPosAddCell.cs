/*
 * One formation position slot. It shows whether the slot is open at the user's level, shows the
 * pet icon when a pet sits there, and reports clicks only when a pet is present.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FormationPosAddCell : MonoBehaviour {
    [SerializeField]
    private Text txtInfo;

    [SerializeField]
    private Image imgPos;

    [SerializeField]
    private GameObject CommonCellSpr;


    private CommonCell cell;
    private FormationAddPosOBJ vo;

    public Action<FormationAddPosOBJ> callBack;

    public void setData(FormationAddPosOBJ _vo)
    {
        vo = _vo;

        if(cell == null) {
            cell = CommonCell.Create(CommonCellSpr.transform);
            cell.onPointerClick = OnClickCommonCell;
        }
        // The icon shows only when the slot holds a pet. A locked slot keeps this state, because
        // the branch below changes nothing for it.
        cell.gameObject.SetActive(vo.userPet != null);

        // 是否已经开启
        if (vo.openLv <= DataPort.user.data.lv)
        {
            // A slot counts as open when openLv is at or below the user's level. For example,
            // openLv 20 with user level 25 is open.
            txtInfo.text = Language.Get(46011);
            if (vo.userPet == null)
            {
                cell.gameObject.SetActive(false);
            }
            else
            {
                CommonCellData icoData = new CommonCellData(vo.userPet);
                // Level 0 and no star are set on the icon data only for this slot.
                icoData.lv = 0;
                cell.Data = icoData;
                cell.setStar(false);
            }
        }
        else
        {
            // A locked slot shows its opening level inside red rich text.
            txtInfo.text = "<color=red>" + Language.Get(46012, new string[] { vo.openLv.ToString() }) + "</color>";
        }
    }

    private void OnClickCommonCell(CommonCell obj)
    {
        if (vo.userPet != null && callBack != null)
        {
            callBack(vo);
        }
    }
    void OnDestroy()
    {
        if (cell != null)
        {
            cell.Clear();
        }
        cell = null;
        callBack = null;

    }
}
