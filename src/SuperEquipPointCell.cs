/*
 * A single star point that swaps its sprite and keeps at most one effect instance while a template
 * is passed, destroying it when none is. It also forwards its toggle turning on to the owning
 * SuperEquipPoint with its serialized index.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuperEquipPointCell : MonoBehaviour {
    [SerializeField]
    private int index;

    [SerializeField]
    private Image imgPoint;

    [SerializeField]
    private SuperEquipPoint superEquipPoint;

    private GameObject objEff;

    /// <summary>
    /// Passing a template while an effect exists keeps that instance instead of creating a second
    /// one.
    /// </summary>
    public void SetContent(Sprite _spr, GameObject _objEff = null) {
        imgPoint.sprite = _spr;
        if (_objEff != null) {
            if (objEff == null){
                objEff = Instantiate(_objEff);
                objEff.transform.SetParent(transform, false);
            }
        } else {
            if (objEff != null) {
                Destroy(objEff);
                objEff = null;
            }
        }
    }

    /// <summary>
    /// Turning the toggle off is ignored; only the newly selected point reports.
    /// </summary>
    public void OnChangeToggle(bool type){
        if(type){
            superEquipPoint.SelectPoint(index);
        }
    }

    private void OnDestory(){
        objEff = null;
    }

}
