/*
 * Shows a copy's summary on a list entry: the title or a boss marker, and either a level lock tip
 * or the star backgrounds with earned stars lit. isActivity picks whether each read goes to the
 * activity data (dataBaseActiv, dataUserActiv) or the normal data (dataBase, dataUser).
 */
using UnityEngine;
using DarkTonic.MasterAudio;
/// <summary>
/// //************************************* Copy信息cell
/// </summary>
public class Cell_CopyInfo : MonoBehaviour
{
    [SerializeField]
    LanguageLabel txt_title;
    [SerializeField]
    LanguageLabel txt_lockTip;//未达开启等级时的提示信息
    [SerializeField]
    Transform bossTip;

    [SerializeField]
    GameObject[] starBGs;
    [SerializeField]
    GameObject[] stars;

    Vo_CellCopy vo;
    bool isActivity;

    void Start()
    {
    }
    public void setData(Vo_CellCopy _vo, bool _isActivity = false)
    {
        isActivity = _isActivity;
        vo = _vo;
        UpdateUI();
    }
    void UpdateUI()
    {
        // Stars are hidden first, so a locked copy or one without user data shows none.
        txt_lockTip.gameObject.SetActive(false);
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(false);
        }

        if (vo != null)
        {
            // && binds tighter than ||, so this reads as (activity and activity boss) or (normal
            // and normal boss).
            if (isActivity == true && (vo.dataBaseActiv.isBoss == 1) || isActivity == false && vo.dataBase.isBoss == 1)
            {
                bossTip.gameObject.SetActive(true);
                txt_title.gameObject.SetActive(false);
            }
            else
            {
                bossTip.gameObject.SetActive(false);
                txt_title.gameObject.SetActive(true);
            }
            txt_title.text = isActivity == true ? vo.dataBaseActiv.conditionInfo : vo.dataBase.conditionInfo;


            // Locked while openLv is above the player's level: openLv 20 at level 19 shows tip
            // 13036 with "20" and hides the star backgrounds; at level 20 it unlocks.
            if (isActivity == true && vo.dataBaseActiv.openLv > DataPort.user.data.lv || isActivity == false && vo.dataBase.openLv > DataPort.user.data.lv)
            {
                txt_lockTip.gameObject.SetActive(true);
                txt_lockTip.text = Language.Get(13036, new string[] { (isActivity == true ? vo.dataBaseActiv.openLv : vo.dataBase.openLv).ToString() });
                for (int j = 0; j < starBGs.Length; j++)
                {
                    starBGs[j].gameObject.SetActive(false);
                }
            }
            else
            {
                for (int j = 0; j < starBGs.Length; j++)
                {
                    starBGs[j].gameObject.SetActive(true);
                }

                if (isActivity == true && vo.dataUserActiv != null || isActivity == false && vo.dataUser != null)
                {
                    // Each "1" lights the star at the same index, so stars needs at least as many
                    // entries as the status array.
                    string[] stars_dig = isActivity == true ? vo.dataUserActiv.starMissionStatus : vo.dataUser.starMissionStatus;

                    for (int i = 0; i < stars_dig.Length; i++)
                    {
                        if (stars_dig[i].Equals("1"))
                        {
                            stars[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            stars[i].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }
}
