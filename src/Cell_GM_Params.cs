/*
 * One parameter row in the GM parameter panel: it shows the name and any earlier value, and copies
 * the typed text into GM_Params.arrValue at the row's index.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cell_GM_Params : MonoBehaviour {

    [SerializeField]
    private Text txt_name;

    [SerializeField]
    private Text txt_value;

    [SerializeField]
    private Text txt_old;

    private int number;

    public void setData(int num, string name, string value)
    {
        number = num;
        if (value != null && !value.Equals(string.Empty))
        {
            txt_old.text = value;
        }
        txt_name.text = name + "：";
    }

    public void OnChangeValue()
    {
        GM_Params.Instance.arrValue[number] = txt_value.text;
    }
}
