/*
 * Dialog that shows the rewards from a comma-separated award string. The string reaches
 * OnBeforeEnter through the "TipMonsterAward" pipeline entry set by Show. Init passes it to
 * CellItemList, and tipVoCB1 moves each created cell under its "contParent" node. The dialog plays
 * its sound when it starts.
 */
using UnityEngine;
using System;

[ViewConfig("TipMonsterAward", ViewType.Dialog, ViewPriority.Up, false, 0, "prefab/fightingok/UI/Arena/MonsterTipView")]
public class TipMonsterAward : MonoBehaviour {

    [SerializeField]
    CellItemList cellAwardList;
    [SerializeField]
    RectTransform rtfContent;
    [SerializeField]
    private AudioClip sound;

    string award;
    static TipInBag instance;
    void Start()
    {
        Common.SoundManager.instance.PlayKeySound2D(sound);
    }

    public void OnBeforeEnter()
    {
        var vo = UIViewPipeline.Get("TipMonsterAward");
        // Any pipeline value that is not a string is ignored, and the list stays empty.
        if (vo.GetType() == typeof (string)) {

            award = vo.ToString();
            Init(award);
        }
    }

    void Init(string awardList)
    {
        award = awardList;
        var list = award.Split(',');
        var num = list.Length;
        // With two entries or fewer the content is centred, for example "a,b" gives two cells
        // around the middle.
        if (num <= 2)
        {
            rtfContent.pivot = new Vector2(0.5f, 0.5f);
        }
        cellAwardList.newObjCB = tipVoCB1;
        cellAwardList.OnClickCell = onClockCell;
        cellAwardList.setData(award, ',', true,true,true);
    }

    void onClockCell(CommonCell _cell)
    {

    }

    void tipVoCB1(GameObject arg1, CommonCell arg2, int arg3)
    {
        var contNode = arg1.transform.FindChild("contParent");
        contNode.gameObject.SetActive(true);
        arg2.transform.SetParent(contNode, false);
    }

    public static void Show(string data)
    {
        // No new dialog is loaded while the static instance is set.
        if (instance)
            return;

        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipMonsterAward", ViewState.Show, (object)data);
    }
    public void OnClose()
    {
        MainController.CloseUI("TipMonsterAward");
    }
    void OnDestroy()
    {
        instance = null;
    }
}
