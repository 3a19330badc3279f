/*
 * Builds the ladder result screen from a tip, a content panel and a button panel, all loaded from
 * the fight/ui bundle and parented here. A win shows FRTipWin with FRContentLadder, and a loss
 * shows FRTipLost with FRContentLost. Reset and Close forward to the three panels, which Init must
 * have created.
 */
using UnityEngine;
using UnityEngine.UI;


public class FightResultLadder : FRBase {

    private FRTip tip;

    private FRContent content;

    private FRBtn btns;

    public static string[] resources {
        get {
            return new string[] { "fight/ui" };
        }
    }

    public override void Init(FightEndVo _vo) {
        base.Init(_vo);
        GameObject g;
        // Each panel is linked back to this screen through frBase before its own Init runs, so it
        // can reach the screen during setup.
        if (_vo.win) {
            g = LoadManager.GetBundleAsset<GameObject>("fight/ui", "FRTipWin");
        } else {
            g = LoadManager.GetBundleAsset<GameObject>("fight/ui", "FRTipLost");
        }
        tip = Instantiate(g).GetComponent<FRTip>();
        tip.transform.SetParent(this.transform, false);
        tip.frBase = this;
        tip.Init(_vo);

        if (_vo.win) {
            g = LoadManager.GetBundleAsset<GameObject>("fight/ui", "FRContentLadder");
        } else {
            g = LoadManager.GetBundleAsset<GameObject>("fight/ui", "FRContentLost");
        }
        content = Instantiate(g).GetComponent<FRContent>();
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
        tip.Reset(_vo);
        content.Reset(_vo);
        btns.Reset(_vo);
    }

    public override void Close() {
        tip.Close();
        content.Close();
        btns.Close();
        base.Close();
    }
}
