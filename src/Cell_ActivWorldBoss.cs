/*
 * Builds an activity-list entry whose required-level label is visible only while OpenFunc reports
 * the feature locked. On click the unlock check is repeated with a VIP out value. A locked feature
 * shows a tip; otherwise the WorldBoss view opens and CopyActivPanel closes. openLv and openfuncID
 * report the unlock level and the row id cached in Awake.
 */
using UnityEngine;
public class Cell_ActivWorldBoss : MonoBehaviour, IGuildPlay_Cell {
    [SerializeField]
    private LanguageLabel txt_Num;
    [SerializeField]
    private LanguageLabel txt_info;

    private Base_openFunc openfuncData;
    void Awake() {
        openfuncData = OpenFunc.OpenDB(BtnFuncCellType.s世界Boss);
        setData();
    }

    public void setData() {
        int lv = 0;
        if (!OpenFunc.IsOpen(BtnFuncCellType.s世界Boss, out lv)) {
            txt_Num.text = Language.Get(58, new string[] { lv.ToString() });
            txt_Num.gameObject.SetActive(true);
        } else {
            txt_Num.gameObject.SetActive(false);
        }
        txt_info.text = Language.Get(23262);
    }

    public void onClick() {
        int lv = 0, vip = 0;
        if (!OpenFunc.IsOpen(BtnFuncCellType.s世界Boss, out lv, out vip)) {
            string tipStr = string.Empty;
            // Level text takes precedence; the VIP text is used only when the level out value is
            // zero and the VIP one is not.
            if (lv != 0) {
                tipStr += Language.Get(58, new string[] { lv.ToString() });
            }
            if (lv == 0 && vip != 0) {
                tipStr += Language.Get(57, new string[] { vip.ToString() });
            }
            DataPort.tip.ViewSys(tipStr);
            return;
        }

        MainController.OpenUI("WorldBoss");
        MainController.CloseUIToView("CopyActivPanel");
    }

    public int openLv() {
        int openLv = 0;
        OpenFunc.IsOpen(BtnFuncCellType.s世界Boss, out openLv);
        return openLv;
    }

    public int openfuncID() {
        if (openfuncData != null) {
            return openfuncData.id;
        }
        return 0;
    }
}
