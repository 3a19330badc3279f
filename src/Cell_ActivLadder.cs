/*
 * Builds the activity-list entry for a feature unlocked through OpenFunc. It shows the required
 * level while the feature is locked, and otherwise a count from the player's ladder data. A click
 * opens the Ladder view and closes CopyActivPanel without any unlock check. openLv and openfuncID
 * report the unlock level and the cached row id.
 */
using UnityEngine;

public class Cell_ActivLadder : MonoBehaviour, IGuildPlay_Cell {
    [SerializeField]
    private LanguageLabel txt_Num;
    [SerializeField]
    private LanguageLabel txt_info;

    private Base_openFunc openfuncData;
    void Awake() {
        openfuncData = OpenFunc.OpenDB(BtnFuncCellType.j竞技场);
        setData();
    }

    public void setData() {
        int lv = 0;
        if (!OpenFunc.IsOpen(BtnFuncCellType.j竞技场, out lv)) {
            txt_Num.text = Language.Get(58, new string[] { lv.ToString() });
        } else {
            txt_Num.text = Language.Get(43033) + DataPort.ladder.userLadder.count;
        }

        txt_info.text = Language.Get(43034);
    }

    public void onClick() {
        MainController.OpenUI("Ladder");
        MainController.CloseUIToView("CopyActivPanel");
    }

    public int openLv() {
        int openLv = 0;
        OpenFunc.IsOpen(BtnFuncCellType.j竞技场, out openLv);
        return openLv;
    }
    public int openfuncID() {
        if (openfuncData != null) {
            return openfuncData.id;
        }
        return 0;
    }
}
