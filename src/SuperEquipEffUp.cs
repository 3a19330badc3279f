/*
 * Sets the given string on the one Text it holds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuperEquipEffUp : MonoBehaviour {

    [SerializeField]
    private Text txtNum;

    public void SetText(string _num) {
        txtNum.text = _num;
    }
}
