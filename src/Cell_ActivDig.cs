/*
 * Builds one entry of the activity list, gated by the openLv of the first base_copyActivityDig
 * row. Awake caches the feature's open-function row and then fills the labels. onClick either
 * shows the level tip or opens the CopyActiv_dig view and closes CopyActivPanel. openLv and
 * openfuncID report the unlock level and that row's id through IGuildPlay_Cell.
 */
using UnityEngine;

public class Cell_ActivDig : MonoBehaviour, IGuildPlay_Cell {
    [SerializeField]
    private LanguageLabel txt_Num;
    [SerializeField]
    private LanguageLabel txt_info;
    private Base_copyActivity_dig tDataDig;
    private Base_openFunc openfuncData;
    void Awake() {
        openfuncData = OpenFunc.OpenDB(BtnFuncCellType.b宝石矿区);
        setData();
    }

    public void setData() {
        if (tDataDig == null) {
            // The row is loaded once and reused by later calls. The requirement text is written
            // only while its openLv exceeds the player's level.
            tDataDig = Singleton.Instance.DBH.SelectFirstDB<Base_copyActivity_dig>("base_copyActivityDig", "id=1", string.Empty);
        }
        if (tDataDig != null && tDataDig.openLv > DataPort.user.data.lv) {
            txt_Num.text = Language.Get(58, new string[] { tDataDig.openLv.ToString() });
            txt_info.gameObject.SetActive(true);
        } else {
            txt_Num.gameObject.SetActive(false);
        }
        txt_info.text = Language.Get(43030);
    }

    public void onClick() {
        if (DataPort.user.data.lv < tDataDig.openLv) {
            DataPort.tip.ViewSys(Language.Get(58, new string[] { tDataDig.openLv.ToString() }));
            return;
        }

        MainController.OpenUI("CopyActiv_dig", Copy.single ? Copy.single.ContainerPanel : null);
        MainController.CloseUIToView("CopyActivPanel");
    }

    public int openLv() {
        int openLv = 0;
        OpenFunc.IsOpen(BtnFuncCellType.b宝石矿区, out openLv);
        return openLv;
    }

    public int openfuncID() {
        if (openfuncData != null) {
            return openfuncData.id;
        }
        return 0;
    }
}
