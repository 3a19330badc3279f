/*
 * Shows one purchase line of the confirmation popup: a description and its cost.
 */
using UnityEngine;
using UnityEngine.UI;
public class RaidsTip_Cell : MonoBehaviour
{
    [SerializeField] LanguageLabel txt_info;
    [SerializeField] Text txt_money;

    public void setData(string _info, int _money)
    {
        txt_info.text = _info;
        txt_money.text = _money.ToString();
    }
}
