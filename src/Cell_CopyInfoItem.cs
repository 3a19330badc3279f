/*
 * One entry of a copy list: name, info, a normal or elite background in plain or boss style, and
 * one of three content blocks picked by type, each handed vo. Clicking the entry or its boss icon
 * opens Panel_ReadyFight once the player's level reaches openLv. The first setData only stores
 * data for Start to draw; later calls redraw at once.
 */
using UnityEngine;

using LitJson;
using System.Collections.Generic;
/// <summary>
/// Copy信息cell
/// </summary>
public class Cell_CopyInfoItem : MonoBehaviour
{

    [SerializeField]
    GameObject bgNormal;
    [SerializeField]
    GameObject bgElite;
    [SerializeField]
    GameObject bgBossNormal;
    [SerializeField]
    GameObject bgBossElite;
    [SerializeField]
    RectTransform txtCont;
    [SerializeField]
    Transform bossIcon;
    [SerializeField]
    Transform bossIconCont;
    [SerializeField]
    LanguageLabel txt_title;
    [SerializeField]
    LanguageLabel txt_info;

    [SerializeField]
    Cell_CopyInfo infoCont;
    [SerializeField]
    Cell_CopyStarMission missionCont;
    [SerializeField]
    CellItemList awardCont;

    Vo_CellCopy vo;
    /// <summary>
    /// 内容类型：0-情报cell  1-星级任务cell  2-奖励
    /// </summary>
    int type;
    List<FightEnemy> listIcoStrEnemy;
    /// <summary>
    /// While true, setData only stores data; the first call clears it and Start's UpdateUI does the
    /// drawing.
    /// </summary>
    public bool isAwake = true;

    CommonCell cellBossIco;
    void Start()
    {
        UpdateUI();
    }

    public void setData(Vo_CellCopy _vo, int _type = 0)
    {
        vo = _vo;
        type = _type;
        // If this first call comes after Start has already run, nothing is drawn until the next
        // setData.
        if (isAwake == true)
        {
            isAwake = false;
            return;
        }
        UpdateUI();
    }

    /// <summary>
    /// 打开
    /// </summary>
    public void OnClickOpenCell(CommonCell cell)
    {
        openReadFight();
    }

    /// <summary>
    /// 打开
    /// </summary>
    public void OnClickOpen()
    {
        openReadFight();
    }

    void openReadFight()
    {
        // openLv 20 at player level 19 shows tip 13036 with "20" and returns; at level 20 the
        // panel opens.
        if (vo.dataBase.openLv > DataPort.user.data.lv)
        {
            DataPort.tip.ViewSys(Language.Get(13036, new string[] { vo.dataBase.openLv.ToString() }));
            return;
        }
        WeakTip.onClickBtnNext(gameObject, "CopyListCell");
        Panel_ReadyFight.showPanel(vo, Copy.single.ContainerList);
    }


    /// <summary>
    /// Returns vo.dataBase, or null when vo or its dataBase is missing.
    /// </summary>
    public Base_copy baseCopyData()
    {
        if (vo != null && vo.dataBase != null)
        {
            return vo.dataBase;
        }
        return null;
    }
    void UpdateUI()
    {
        if (vo != null)
        {
            // Boss copies use bgBossNormal for type 1 and bgBossElite for types 2 and 3; the text
            // block moves to x = -58 to make room for the boss icon, against -184 without one.
            if (vo.dataBase.isBoss == 1)
            {
                bossIconCont.gameObject.SetActive(true);
                bgBossNormal.gameObject.SetActive(vo.dataBase.type == 1);
                bgBossElite.gameObject.SetActive((vo.dataBase.type == 2 || vo.dataBase.type == 3));
                bgNormal.gameObject.SetActive(false);
                bgElite.gameObject.SetActive(false);
                txtCont.localPosition = new Vector3(-58, txtCont.localPosition.y, txtCont.localPosition.z);

                listIcoStrEnemy = DataPort.copy.GetEnemysInCopy(vo.dataBase);
                // Each enemy is looked up in base_enemy, and the first one flagged boss fills the
                // icon; setting i to Count ends the loop. With no boss enemy the icon keeps its
                // earlier data.
                for (int i = 0; i < listIcoStrEnemy.Count; i++)
                {
                    Base_enemy e = Singleton.Instance.DBH.SelectFirstDB<Base_enemy>("base_enemy", "id=" + listIcoStrEnemy[i].eid, string.Empty);
                    if (listIcoStrEnemy[i].boss)
                    {
                        if (cellBossIco == null)
                        {
                            cellBossIco = CommonCell.Create(bossIcon, e);
                        }
                        else
                        {
                            cellBossIco.Data = new CommonCellData(e);
                        }
                        cellBossIco.transform.SetParent(bossIcon, false);
                        // Assigned with = rather than +=, so repeated redraws leave a single
                        // handler.
                        cellBossIco.onPointerClick = OnClickOpenCell;
                        i = listIcoStrEnemy.Count;
                    }
                }
            }
            else
            {
                bossIconCont.gameObject.SetActive(false);
                bgNormal.gameObject.SetActive(vo.dataBase.type == 1);
                bgElite.gameObject.SetActive((vo.dataBase.type == 2 || vo.dataBase.type == 3));
                bgBossNormal.gameObject.SetActive(false);
                bgBossElite.gameObject.SetActive(false);
                txtCont.localPosition = new Vector3(-184, txtCont.localPosition.y, txtCont.localPosition.z);
            }
            txt_title.text = vo.dataBase.name;
            txt_info.text = vo.dataBase.info;

            infoCont.gameObject.SetActive(type == 0);
            missionCont.gameObject.SetActive(type == 1);
            awardCont.gameObject.SetActive(type == 2);

            // Types 1 and 2 hide the boss icon and move the text back to -184, undoing the boss
            // layout above.
            if (type == 0)
            {
                infoCont.setData(vo);
            }
            else if (type == 1)
            {
                missionCont.setData(vo);
                bossIconCont.gameObject.SetActive(false);
                txtCont.localPosition = new Vector3(-184, txtCont.localPosition.y, txtCont.localPosition.z);
            }
            else if (type == 2)
            {
                awardCont.setData(vo.dataBase.awardShow, ',', true, true, true);
                bossIconCont.gameObject.SetActive(false);
                txtCont.localPosition = new Vector3(-184, txtCont.localPosition.y, txtCont.localPosition.z);
            }
        }
    }

    void OnDestroy()
    {
        if (cellBossIco)
        {
            cellBossIco.onPointerClick = null;
            cellBossIco.Clear();
        }
        cellBossIco = null;
    }
}
