/*
 * Shows a copy's star missions: each star lit where the user's starMissionStatus entry is "1",
 * each text set to the matching mission info, and the optional title set to the copy name. isActiv
 * switches every read between the activity and the normal data.
 */
using UnityEngine;
/// <summary>
/// //*************************************  信息界面上star
/// </summary>
public class Cell_CopyStarMission : MonoBehaviour
{
    [SerializeField]
    GameObject[] stars;
    [SerializeField]
    LanguageLabel[] texts;
    [SerializeField]
    LanguageLabel txt_title;

    Vo_CellCopy vo;
    bool isActiv;

    void Awake()
    {
    }

    public void setData(Vo_CellCopy _vo, bool _isActiv = false)
    {
        isActiv = _isActiv;
        vo = _vo;
        updataUI();
    }

    void updataUI()
    {
        if (vo == null)
        {
            return;
        }

        // The check is on the user data that the current mode reads.
        if (isActiv == true ? vo.dataUserActiv != null : vo.dataUser != null)
        {
            string[] stars_dig = isActiv == true ? vo.dataUserActiv.starMissionStatus : vo.dataUser.starMissionStatus;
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
        else
        {
            hideStars();
        }
        // In activity mode the mission info comes from vo.dataUserActiv.baseData, otherwise from
        // vo.dataBase; texts must not outnumber listStarMission.
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].text = isActiv == true ? vo.dataUserActiv.baseData.listStarMission[i].info : vo.dataBase.listStarMission[i].info;
        }
        // The title is optional; Unity's null check skips it when unassigned.
        if (txt_title)
        {
            txt_title.text = isActiv == true ? vo.dataUserActiv.baseData.name : vo.dataBase.name;
        }
    }

    /// <summary>
    /// 隐藏星星
    /// </summary>
    void hideStars()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(false);
        }
    }

}
