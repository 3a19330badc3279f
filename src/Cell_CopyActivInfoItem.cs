/*
 * Fills one activity copy entry from a Vo_CellCopy and, when clicked, opens the fight preparation
 * panel. setData stores the entry and a display type, then calls UpdateUI. UpdateUI picks the
 * background and boss icon from baseData.isBoss and baseData.type, then shows one of three
 * sub-views by type: 0 info, 1 star missions, 2 awards. OnClickOpen checks the player level
 * against openLv and the chapter's remaining count before it opens Panel_ReadyFightAct and closes
 * the activity panel.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class Cell_CopyActivInfoItem : MonoBehaviour {
    [SerializeField()]
    private GameObject bgNormal;
    [SerializeField()]
    private GameObject bgElite;
    [SerializeField()]
    private GameObject bgBossNormal;
    [SerializeField()]
    private GameObject bgBossElite;
    [SerializeField()]
    private RectTransform txtCont;
    [SerializeField()]
    private Transform bossIcon;
    [SerializeField()]
    private Transform bossIconCont;
    [SerializeField()]
    private LanguageLabel txt_title;
    [SerializeField()]
    private LanguageLabel txt_info;
    [SerializeField()]
    private Cell_CopyInfo infoCont;
    [SerializeField()]
    private Cell_CopyStarMission missionCont;
    [SerializeField()]
    private CellItemList awardCont;

    private Vo_CellCopy vo;
    /// <summary>
    /// Display mode: 0 shows infoCont, 1 missionCont and 2 awardCont; any other value hides all
    /// three.
    /// </summary>
    private int type;
    private List<FightEnemy> listIcoStrEnemy;

    /// <summary>
    /// Created for the first boss found, then reused on later calls by replacing its data.
    /// </summary>
    private CommonCell cellBossIco;
    void Start()
    {
    }

    public void setData(Vo_CellCopy _vo, int _type = 0)
    {
        vo = _vo;
        this.type = _type;
        UpdateUI();
    }

    

    public void OnClickOpen()
    {
        openReadFight();
    }

    /// <summary>
    /// Applies the same level rule as openReadFight but shows no tip; returns false when no entry
    /// is set.
    /// </summary>
    public bool isOpen()
    {
        if (this.vo == null)
        {
            return false;
        }
        if (DataPort.user.data.lv < vo.dataUserActiv.baseData.openLv)
        {
            return false;
        }
        return true;
    }

    private void openReadFight()
    {
        if (vo == null)
        {
            return;
        }

        if (DataPort.user.data.lv < vo.dataUserActiv.baseData.openLv)
        {
            DataPort.tip.ViewSys(Language.Get(13036, new string[] { vo.dataUserActiv.baseData.openLv.ToString() }));
            return;
        }

        User_copyActNum copyVo = DataPort.copyAct.GetCopyNumBuyChapter(vo.dataUserActiv.chapter);

        // A remaining count below 1 blocks entry and shows a tip.
        if (copyVo.num < 1)
        {
            DataPort.tip.ViewSys(Language.Get(24005));
            return;
        }

        // The ready panel opens first; then the activity panel is destroyed and the view closes
        // back to CopyActivList.
        Panel_ReadyFightAct.showPanel(vo);
        if (Panel_CopyActiv.single)
        {
            Destroy(Panel_CopyActiv.single.gameObject);
        }

        MainController.CloseUIToView("CopyActivList",true, false,false);

    }
    private void UpdateUI()
    {
        if (vo != null)
        {
            if (vo.dataUserActiv.baseData.isBoss == 1)
            {
                listIcoStrEnemy = DataPort.copyAct.GetEnemysInCopy(vo.dataUserActiv.baseData);
                // Builds an icon from the first enemy flagged as boss, and setting i to Count ends
                // the loop after it; if no enemy is flagged, the icon is left as it was.
                for (int i = 0; i < listIcoStrEnemy.Count; i++)
                {
                    Base_enemy en = Singleton.Instance.DBH.SelectFirstDB<Base_enemy>("base_enemy", "id=" + listIcoStrEnemy[i].eid, string.Empty);
                    if (listIcoStrEnemy[i].boss)
                    {
                        if (cellBossIco == null)
                        {
                            cellBossIco = CommonCell.Create(bossIcon, en);
                        }
                        else
                        {
                            cellBossIco.Data = new CommonCellData(en);
                        }
                        i = listIcoStrEnemy.Count;
                    }
                }

                // Type 1 picks the normal boss background and type 2 the elite one; any other type
                // leaves all four backgrounds hidden.
                bgBossNormal.gameObject.SetActive(vo.dataUserActiv.baseData.type == 1);
                bgBossElite.gameObject.SetActive(vo.dataUserActiv.baseData.type == 2);
                bgNormal.gameObject.SetActive(false);
                bgElite.gameObject.SetActive(false);
                bossIconCont.gameObject.SetActive(true);
                // Text shifts to x -58 to make room for the boss icon; rows without a boss use
                // -184.
                txtCont.localPosition = new Vector3(-58, txtCont.localPosition.y, txtCont.localPosition.z);
            }
            else
            {
                bossIconCont.gameObject.SetActive(false);
                bgNormal.gameObject.SetActive(vo.dataUserActiv.baseData.type == 1);
                bgElite.gameObject.SetActive(vo.dataUserActiv.baseData.type == 2);
                bgBossNormal.gameObject.SetActive(false);
                bgBossElite.gameObject.SetActive(false);
                txtCont.localPosition = new Vector3(-184, txtCont.localPosition.y, txtCont.localPosition.z);
            }


            txt_title.text = vo.dataUserActiv.baseData.name;
            txt_info.text = vo.dataUserActiv.baseData.info;

            infoCont.gameObject.SetActive(type == 0);
            missionCont.gameObject.SetActive(type == 1);
            awardCont.gameObject.SetActive(type == 2);



            if (type == 0)
            {
                infoCont.setData(vo, true);
            }
            else if (type == 1)
            {
                missionCont.setData(vo, true);
                // Mission and award modes hide the boss icon and move the text back to -184 even
                // on boss rows, overriding the layout set above.
                bossIconCont.gameObject.SetActive(false);
                txtCont.localPosition = new Vector3(-184, txtCont.localPosition.y, txtCont.localPosition.z);
            }
            else if (type == 2)
            {
                // awardShow is parsed by CellItemList with its default ',' separator and shown
                // with counts.
                awardCont.setData(vo.dataUserActiv.baseData.awardShow);
                bossIconCont.gameObject.SetActive(false);
                txtCont.localPosition = new Vector3(-184, txtCont.localPosition.y, txtCont.localPosition.z);
            }

        }
    }
}
