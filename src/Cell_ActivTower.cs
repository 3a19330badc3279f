/*
 * Builds the activity-list entry for a feature unlocked through OpenFunc, showing the required
 * level only while it is locked and hiding the label once open. onClick runs no unlock check. It
 * opens TowerPanel inside the Copy container's second panel when a Copy instance exists, then
 * closes CopyActivPanel. openLv and openfuncID report the unlock level and the cached row id.
 */
using UnityEngine;

public class Cell_ActivTower : MonoBehaviour, IGuildPlay_Cell {
    [SerializeField]
    private LanguageLabel txt_Num;
    [SerializeField]
    private LanguageLabel txt_info;
    private Base_openFunc openfuncData;
    void Awake() {
        openfuncData = OpenFunc.OpenDB(BtnFuncCellType.t通天魔塔);
        setData();
    }

    public void setData() {
        int lv = 0;
        if (!OpenFunc.IsOpen(BtnFuncCellType.t通天魔塔, out lv)) {
            txt_Num.text =Language.Get(58, new string[] { lv.ToString() });
            txt_Num.gameObject.SetActive(true);
        } else {
            txt_Num.gameObject.SetActive(false);
        }

        txt_info.text = Language.Get(43040);
    }
    public void onClick() {
        MainController.OpenUI("TowerPanel", Copy.single ? Copy.single.ContainerPanel2.gameObject : null);
        MainController.CloseUIToView("CopyActivPanel");
    }

    public int openLv() {
        int openLv = 0;
        OpenFunc.IsOpen(BtnFuncCellType.t通天魔塔, out openLv);
        return openLv;
    }

    public int openfuncID() {
        if (openfuncData != null) {
            return openfuncData.id;
        }
        return 0;
    }
}
