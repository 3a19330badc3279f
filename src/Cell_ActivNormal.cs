/*
 * Drives one of four activity-list entries chosen by the serialized type, each tied to a chapter
 * number: Magic 1, Kill 2, Thief 3, Pig 4. setData looks up the chapter's remaining-count record,
 * plus the base row with pass=1 for its unlock level, then onUpdataUI writes the label or hides
 * the cell. Invoking the static OnValueChange makes subscribed cells reload. onClick opens the
 * chapter list; chapter 4 uses its own boar list view.
 */
using UnityEngine;
using System;

public class Cell_ActivNormal : MonoBehaviour, IGuildPlay_Cell {
    [SerializeField]
    private LanguageLabel txt_Num;
    [SerializeField]
    private LanguageLabel txt_info;
    [SerializeField]
    private ActivNormalType type;
    private User_copyActNum dataUs;
    private Base_copyActivity dataBase;
    /// <summary>
    /// The field is shared by every instance, and each cell adds its handler in Awake.
    /// </summary>
    public static Action OnValueChange;
    private Base_openFunc openfuncData;
    void Awake() {
        setData();
        OnValueChange += onChangeValue;
    }

    private void onChangeValue() {
        setData();
    }

    private void setData() {
        string tStr = string.Empty;
        if (type == ActivNormalType.Thief) {
            openfuncData = OpenFunc.OpenDB(BtnFuncCellType.x小偷哥布林);
            dataUs = DataPort.copyAct.GetCopyNumBuyChapter(3);
            tStr = Language.Get(43036);
        } else if (type == ActivNormalType.Magic) {
            openfuncData = OpenFunc.OpenDB(BtnFuncCellType.m魔法森林);
            dataUs = DataPort.copyAct.GetCopyNumBuyChapter(1);
            tStr = Language.Get(43037);
        } else if (type == ActivNormalType.Kill) {
            openfuncData = OpenFunc.OpenDB(BtnFuncCellType.j剿灭余党);
            dataUs = DataPort.copyAct.GetCopyNumBuyChapter(2);
            tStr = Language.Get(43038);
        } else if (type == ActivNormalType.Pig) {
            openfuncData = OpenFunc.OpenDB(BtnFuncCellType.y野猪大作战);
            dataUs = DataPort.copyAct.GetCopyNumBuyChapter(4);
            tStr = Language.Get(43039);
        }
        // The part column matches the chapter, so Pig, with chapter 4, queries part=4 and pass=1.
        if (dataUs != null) {
            dataBase = Singleton.Instance.DBH.SelectFirstDB<Base_copyActivity>("base_copyActivity", "part=" + dataUs.chapter + " and pass=1", string.Empty);
        }
        txt_info.text = tStr;
        onUpdataUI();
    }

    public void onUpdataUI() {
        txt_Num.text = string.Empty;
        // With no count record for the chapter, the entry is not shown at all.
        if (dataUs == null) {
            this.gameObject.SetActive(false);
            return;
        }
        // Without a base row the level gate is skipped and the remaining count is shown.
        if (dataBase != null && dataBase.openLv > DataPort.user.data.lv) {
            txt_Num.text = Language.Get(58, new string[] { dataBase.openLv.ToString() });
        } else {
            txt_Num.text = Language.Get(43033) + dataUs.num;
        }
    }

    public void onClick() {
        if (dataBase != null && DataPort.user.data.lv < dataBase.openLv) {
            DataPort.tip.ViewSys(Language.Get(58, new string[] { dataBase.openLv.ToString() }));
            return;
        }

        // Chapter 4 is the Pig type, which has its own list view; every other chapter shares
        // CopyActivList.
        switch (dataUs.chapter) {
            case 4:
                MainController.OpenUI("CopyActivList_boar", Copy.single ? Copy.single.ContainerPanel : null, dataUs, true);
                break;
            default:
                MainController.OpenUI("CopyActivList", Copy.single ? Copy.single.ContainerPanel : null, dataUs, true);
                break;
        }
    }

    void OnDestroy() {
        if (OnValueChange != null) {
            OnValueChange -= onChangeValue;
        }
        OnValueChange = null;
    }

    public int openLv() {
        int openLv = 0;
        if (type == ActivNormalType.Thief) {
            OpenFunc.IsOpen(BtnFuncCellType.x小偷哥布林, out openLv);
        } else if (type == ActivNormalType.Magic) {
            OpenFunc.IsOpen(BtnFuncCellType.m魔法森林, out openLv);
        } else if (type == ActivNormalType.Kill) {
            OpenFunc.IsOpen(BtnFuncCellType.j剿灭余党, out openLv);
        } else if (type == ActivNormalType.Pig) {
            OpenFunc.IsOpen(BtnFuncCellType.y野猪大作战, out openLv);
        }
        // Returns 0 when the type matches none of the four cases.
        return openLv;
    }

    public int openfuncID() {
        if (openfuncData != null) {
            return openfuncData.id;
        }
        return 0;
    }
}
