/*
 * Content section of a result screen. It keeps the result data, and the owning screen assigns
 * frBase.
 */
using UnityEngine;
using UnityEngine.UI;

public class FRContent : MonoBehaviour {
    public FRBase frBase;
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
