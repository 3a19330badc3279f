using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gem popup ("tipEquipStoneConfirm"): the gem's name and properties beside the tapped cell, and
/// one button for each entry of the Vo's btns, labelled with its key and running its action. The
/// action closes the popup once the server answers; a tap beside the popup closes it.
/// </summary>
public class TipEquipStoneConfirmController : UIViewController<TipEquipStoneConfirmVo>
{
    [SerializeField]
    Transform content;
    [SerializeField]
    Text txtName;
    [SerializeField]
    Text txtProperty;
    [SerializeField]
    Button[] btns;

    public override void UpdateUI()
    {
        base.UpdateUI();
        content.position = Data.position;
        txtName.text = Data.name;
        txtProperty.text = Data.property;

        int i = 0;
        foreach (KeyValuePair<string, Action> btn in Data.btns)
        {
            Action action = btn.Value;
            btns[i].gameObject.SetActive(true);
            btns[i].GetComponentInChildren<Text>().text = btn.Key;
            btns[i].onClick.RemoveAllListeners();
            btns[i].onClick.AddListener(() => action());
            i++;
        }
        // Buttons the popup does not offer this time stay hidden.
        for (; i < btns.Length; i++)
        {
            btns[i].gameObject.SetActive(false);
        }
    }

    public void OnClickClose()
    {
        MainController.CloseUI("tipEquipStoneConfirm", true);
    }
}
