/*
 * Pops up a single tip panel that lists a copy's star missions and shows which are achieved. Show
 * is the entry point: if a panel already exists, its static instance receives the new data.
 * Otherwise the given prefab is instantiated under the front canvas, and its Awake registers it as
 * instance. OnClickClose destroys the panel and OnDestroy clears instance, so the next Show builds
 * a fresh one. Data is drawn either from dataUser with dataBase, or from dataUserActiv with its
 * baseData.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Cell_TipCopyMission : MonoBehaviour
{
    [SerializeField] GameObject[] stars;
    [SerializeField] LanguageLabel[] texts;

    Vo_CellCopy vo;

    //----------------实例变量--------------
    private static Cell_TipCopyMission instance;

    void Awake()
    {
        instance = this;
    }

    void setData(Vo_CellCopy _vo)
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
            // Star i is lit when status entry i equals "1". The status array must not be longer
            // than stars.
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
        // Text slot i gets the info of mission i, and slots past the end of the mission list are
        // blanked. For example, with 3 texts and 2 missions, texts[2] is set to empty.
        for (int i = 0; i < texts.Length; i++)
        {
            if (i < vo.dataBase.listStarMission.Count)
                texts[i].text = vo.dataBase.listStarMission[i].info;
            else
                texts[i].text = String.Empty;
        }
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
        for (int i = 0; i < texts.Length; i++)
        {
            if (i < vo.dataUserActiv.baseData.listStarMission.Count)
                texts[i].text = vo.dataUserActiv.baseData.listStarMission[i].info;
            else
                texts[i].text = String.Empty;
        }
    }

    void hideStars()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(false);
        }
    }

    public static void Show(GameObject res, Vo_CellCopy vo)
    {
        if (instance != null)
        {
            instance.setData(vo);
        }
        else
        {
            // When the prefab is active, its Awake runs during Instantiate and sets instance, so
            // later calls to Show reuse this panel.
            GameObject resObj = GameObject.Instantiate(res) as GameObject;
            var cellTip = resObj.GetComponent<Cell_TipCopyMission>();
            resObj.transform.SetParent(UIController.instance.canvasFront.transform, false);
            if (cellTip != null)
            {
                cellTip.setData(vo);
            }
        }
    }

    public void OnClickClose()
    {
        Destroy(this.gameObject);
    }

    void OnDestroy()
    {
        instance = null;
    }
}
