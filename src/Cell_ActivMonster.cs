/*
 * Builds an activity-list entry that shows the required level only while the feature is locked and
 * hides the label once it opens. onClick repeats the unlock check with a VIP out value, so a
 * locked click shows a tip instead of opening the MonsterCard view. openLv and openfuncID expose
 * the unlock level and the cached row id.
 */
using UnityEngine;

public class Cell_ActivMonster : MonoBehaviour, IGuildPlay_Cell {
    [SerializeField]
    private LanguageLabel txt_Num;
    [SerializeField]
    private LanguageLabel txt_info;
    private Base_openFunc openfuncData;
    void Awake() {
        openfuncData = OpenFunc.OpenDB(BtnFuncCellType.m魔物图鉴);
        setData();
    }

    public void setData() {
        int lv = 0;
        if (!OpenFunc.IsOpen(BtnFuncCellType.m魔物图鉴, out lv)) {
            txt_Num.text = Language.Get(58, new string[] { lv.ToString() });
            txt_Num.gameObject.SetActive(true);
        } else {
            txt_Num.gameObject.SetActive(false);
        }
        txt_info.text = Language.Get(43035);
    }

    public void onClick() {
        int lv = 0, vip = 0;
        if (!OpenFunc.IsOpen(BtnFuncCellType.m魔物图鉴, out lv, out vip)) {
            string tipStr = string.Empty;
            // When a level is required, only that tip is shown. The VIP text appears only when the
            // level out value is zero and the VIP one is not.
            if (lv != 0) {
                tipStr += Language.Get(58, new string[] { lv.ToString() });
            }
            if (lv == 0 && vip != 0) {
                tipStr += Language.Get(57, new string[] { vip.ToString() });
            }
            DataPort.tip.ViewSys(tipStr);
            return;
        }

        MainController.OpenUI("MonsterCard");
        MainController.CloseUIToView("CopyActivPanel");
    }
    public int openLv() {
        int openLv = 0;
        OpenFunc.IsOpen(BtnFuncCellType.m魔物图鉴, out openLv);
        return openLv;
    }

    public int openfuncID() {
        if (openfuncData != null) {
            return openfuncData.id;
        }
        return 0;
    }
}
