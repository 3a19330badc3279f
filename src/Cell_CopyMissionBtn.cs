/*
 * Shows one copy-mission button, with a title and a row of star markers filled from a Vo_CellCopy.
 * setData uses dataUser when it is set and otherwise falls back to dataUserActiv. Each path reads
 * starMissionStatus and a name from its own source; when both are null nothing is redrawn.
 * Clicking passes the same data and the missionTip prefab to Cell_TipCopyMission.Show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Cell_CopyMissionBtn : MonoBehaviour
{
    [SerializeField] GameObject missionTip;
    [SerializeField] GameObject[] stars;
    [SerializeField] LanguageLabel txt_title;

    Vo_CellCopy vo;

    void Awake()
    {

    }

    public void setData(Vo_CellCopy _vo)
    {
        vo = _vo;
        if (vo.dataUser != null)
        {
            updataUI();
        }
        else if (vo.dataUserActiv != null)
        {
            updataUI_Activ();
        }
    }

    void updataUI()
    {
        if (vo == null)
        {
            return;
        }

        hideStars();
        if (vo.dataUser != null)
        {
            string[] strings = vo.dataUser.starMissionStatus;
            // Entry i lights star i only when it equals "1". stars must hold at least as many
            // entries as the status array.
            for (int i = 0; i < strings.Length; i++)
            {
                if (strings[i].Equals("1"))
                {
                    stars[i].gameObject.SetActive(true);
                }
                else
                {
                    stars[i].gameObject.SetActive(false);
                }
            }
        }

        txt_title.text = vo.dataBase.name;
    }
    void updataUI_Activ()
    {
        if (vo == null)
        {
            return;
        }

        hideStars();
        if (vo.dataUserActiv != null)
        {
            string[] strings = vo.dataUserActiv.starMissionStatus;
            for (int i = 0; i < strings.Length; i++)
            {
                if (strings[i].Equals("1"))
                {
                    stars[i].gameObject.SetActive(true);
                }
                else
                {
                    stars[i].gameObject.SetActive(false);
                }
            }
        }
        txt_title.text = vo.dataUserActiv.baseData.name;
    }

    void hideStars()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(false);
        }
    }

    public void OnClick()
    {
        // Show reuses a tip panel that is already open, or instantiates missionTip under the front
        // canvas.
        Cell_TipCopyMission.Show(this.missionTip, vo);
    }
}
