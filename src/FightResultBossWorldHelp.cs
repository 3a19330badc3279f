/*
 * Builds a result screen from the FRContentBossWorldHelp content prefab and the shared
 * FRBtnConnent button prefab. Each panel is parented here, given this screen as frBase, and
 * initialised. Reset and Close forward to both panels, so calling either before Init would hit
 * null fields.
 */
using UnityEngine;
using UnityEngine.UI;


public class FightResultBossWorldHelp : FRBase {

    private FRContent content;

    private FRBtn btns;

    public static string[] resources {
        get {
            return new string[] { "fight/ui" };
        }
    }

    public override void Init(FightEndVo _vo) {
        base.Init(_vo);
        GameObject g = LoadManager.GetBundleAsset<GameObject>("fight/ui", "FRContentBossWorldHelp");
        content = Instantiate(g).GetComponent<FRContent>();
        // Passing false to SetParent keeps the prefab's local layout instead of preserving its
        // world position.
        content.transform.SetParent(this.transform, false);
        content.frBase = this;
        content.Init(_vo);
        g = LoadManager.GetBundleAsset<GameObject>("fight/ui", "FRBtnConnent");
        btns = Instantiate(g).GetComponent<FRBtn>();
        btns.transform.SetParent(this.transform, false);
        btns.frBase = this;
        btns.Init(_vo);
    }

    public override void Reset(FightEndVo _vo) {
        base.Reset(_vo);
        content.Reset(_vo);
        btns.Reset(_vo);
    }

    public override void Close() {
        content.Close();
        btns.Close();
        base.Close();
    }
}
