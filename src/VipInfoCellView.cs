/*
 * Sets the Text on this GameObject to the given string.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipInfoCellView : MonoBehaviour {

	public void SetData(string value)
    {
        Text text = this.gameObject.GetComponent<Text>();
        text.text = value;
    }
}
