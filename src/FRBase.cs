/*
 * Base for a fight-result screen. Init and Reset store the result data in vo, and Close does
 * nothing until a subclass overrides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FRBase:MonoBehaviour {
    [HideInInspector]
    public FRBtn ftBtn;
    [HideInInspector]
    public FRContent ftContent;
    [HideInInspector]
    public FRTip ftTip;
    protected FightEndVo vo;
    public virtual void Init(FightEndVo _vo) {
        vo = _vo;
    }
    public virtual void Reset(FightEndVo _vo) {
        vo = _vo;
    }
    public virtual void Close() {
    }
}
