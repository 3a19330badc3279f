/*
 * Builds an activity-list entry whose unlock is checked through OpenFunc, showing either the
 * required level or a remaining count. A click enters a separate scene. Awake caches the
 * open-function row before setData, and openLv and openfuncID expose the unlock level and that
 * row's id.
 */
using UnityEngine;

public class Cell_ActivGulf : MonoBehaviour, IGuildPlay_Cell {
    [SerializeField]
    private LanguageLabel txt_Num;
    [SerializeField]
    private LanguageLabel txt_info;
    private Base_openFunc openfuncData;
    void Awake() {
        openfuncData = OpenFunc.OpenDB(BtnFuncCellType.c藏宝海湾);
        setData();
    }

    public void setData() {
        int lv = 0;
        if (!OpenFunc.IsOpen(BtnFuncCellType.c藏宝海湾, out lv)) {
            txt_Num.text = Language.Get(58, new string[] { lv.ToString() });
            txt_Num.gameObject.SetActive(true);
        } else {
            // The label shows the prefix text followed by 50 minus the player's chest count, so
            // with num at 12 it ends in 38.
            txt_Num.text = Language.Get(43033) + (50 - DataPort.chest.userChest.num);
        }
        txt_info.text = Language.Get(43032);
    }

    public void onClick() {
        // A pending refresh blocks entry with a tip before any unlock check runs.
        if (DataPort.func.CheckRefreshTime("GulfTreasure")) {
            DataPort.tip.ViewSys(Language.Get(23058));
            return;
        }

        if (GulfTreasure.instance == null) {
            int lv = 0, vip = 0;
            if (!OpenFunc.IsOpen(BtnFuncCellType.c藏宝海湾, out lv, out vip)) {
                string tipStr = string.Empty;
                // A level requirement wins: the VIP text is added only when no level is required,
                // so at most one requirement is shown.
                if (lv != 0) {
                    tipStr += Language.Get(58, new string[] { lv.ToString() });
                }
                if (lv == 0 && vip != 0) {
                    tipStr += Language.Get(57, new string[] { vip.ToString() });
                }
                DataPort.tip.ViewSys(tipStr);
                return;
            }
            UISceneLoader.Create(new UISceneLoadConfig("scene_gulftreasure"),
                new UISceneLoadConfig("Main"), true, "GulfTreasure");
        }
    }

    public int openLv() {
        int openLv = 0;
        OpenFunc.IsOpen(BtnFuncCellType.c藏宝海湾, out openLv);
        return openLv;
    }

    public int openfuncID() {
        if (openfuncData != null) {
            return openfuncData.id;
        }
        return 0;
    }
}
