/*
 * Lets the player choose how many of one owned monster to break down and sends the
 * Monster.decompose request with that amount. Data is the player's monster record. currNum is the
 * chosen amount: onClickSub keeps it at 1 or more, onClickAdd caps it at the owned count, and the
 * reward label shows currNum times the base untie value. MathNum sets currNum to the amount left
 * after subtracting what the groups for which ActivBuyGID returns false still list for this
 * monster. Monster-change events reload Data by the base id.
 */
using LitJson;
using SimpleSQL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MonsterDisassembly : UIViewController<User_monster>
{
    [SerializeField]
    private Text txt_DisaNum;
    [SerializeField]
    private Text txt_num;
    [SerializeField]
    private Button btnDisassembly;//分解按钮

    private List<Base_monster_group> listGroup;//怪物分组
    private Base_monster baseData;
    private int currTime;
    
    /// <summary>
    /// Starts at 1; UpdateUI lowers it when the owned count drops below it.
    /// </summary>
    private int currNum = 1;
    
    private void Start() {
        DataPort.monsterC.onValueChangedMonster += ChangeValue;
    }

    private void ChangeValue(User_monster obj) {
        // baseData is assigned only in UpdateUI, so events before that first assignment do
        // nothing.
        if(baseData != null) {
            Data = DataPort.monsterC.GetMonsterBuyMid(baseData.id);
        }
    }

    /// <summary>
    /// 无数据刷新前端
    /// </summary>
    public override void UpdateUINull()
    {
        // Uses the same empty test as UpdateUI: a missing record or zero owned shows 0 and
        // disables and greys the button.
        if (Data == null || (Data != null && Data.num == 0))
        {
            txt_num.text = "0";
            btnDisassembly.enabled = false;
            Func.SetGrey(btnDisassembly.gameObject, true);
            return;
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public override void UpdateUI()
    {
        if (Data == null || (Data != null && Data.num == 0))
        {
            txt_num.text = "0";
            btnDisassembly.enabled = false;
            Func.SetGrey(btnDisassembly.gameObject, true);
            return;
        }
        // For example, currNum 5 with 3 owned becomes 3.
        if (currNum > Data.num)
        {
            currNum = Data.num;
        }
        btnDisassembly.enabled = true;
        Func.SetGrey(btnDisassembly.gameObject, false);
        txt_num.text = "" + currNum;
        
        baseData = Data.baseData;
        // For example, currNum 3 with untie 20 shows +60.
        txt_DisaNum.text = "+" + (currNum * baseData.untie);
    }

    /// <summary>
    /// 计算
    /// </summary>
    private void MathNum()
    {
        List<Base_monster_group> _BaseAll = new List<Base_monster_group>();
        List<User_monster_copy> _copyAll = DataPort.monsterC.GetCopyAll();
        for (int j = 0; j < _copyAll.Count; j++)
        {
            // Collects, across every user copy, the current groups for which ActivBuyGID returns
            // false.
            List<Base_monster_group> _bmGroup = _copyAll[j].getCurrBaseGroup();
            for (int i = 0; i < _bmGroup.Count; i++)
            {
                if (!_copyAll[j].ActivBuyGID(_bmGroup[i].id))
                {
                    _BaseAll.Add(_bmGroup[i]);
                }
            }
        }
        int len = 0;
        for (int i = 0; i < _BaseAll.Count; i++)
        {
            for (int k = 0; k < _BaseAll[i].monsterArr.Length; k++)
            {
                // Entries are split at ':'; those whose first part equals "mo_" plus this mid add
                // their second part to len.
                string[] _temp = _BaseAll[i].monsterArr[k].ToArray(':');
                if (_temp[0].Equals("mo_" + Data.mid))
                {
                    len += int.Parse(_temp[1]);
                }
            }
        }
        // For example, 10 owned with len 4 sets currNum to 6; if len is equal to or greater than
        // the owned count, a system tip is shown and currNum is unchanged.
        if (Data.num - len <= 0)
        {
            DataPort.tip.ViewSys(Language.Get(26025));
            return;
        }
        currNum = Data.num - len;
        UpdateUI();
    }

    public void onClickSub()
    {
        if (Data == null || (Data != null && Data.num == 0))
        {
            return;
        }
        if (currNum <= 1)
        {
            currNum = 1;
            return;
        }
        currNum--;
        UpdateUI();
    }
    public void onClickAdd()
    {
        if (Data == null || (Data != null && Data.num == 0))
        {
            return;
        }
        if (currNum >= Data.num)
        {
            currNum = Data.num;
            return;
        }
        currNum++;
        UpdateUI();
    }

    public void onClickMath()
    {
        if (Data == null || (Data != null && Data.num == 0))
        {
            return;
        }
        MathNum();
    }

    /// <summary>
    /// 点解解怪物
    /// </summary>
    public void onClickDisassembly()
    {
        if (Data == null || (Data != null && Data.num == 0))
        {
            return;
        }
        // Ignores clicks that come less than 2 server-time units after the last sent request;
        // currTime is updated only when a request goes out.
        if (Singleton.Instance.curServerTime - currTime < 2)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;
        JsonData data = new JsonData();
        data["mid"] = Data.mid;
        data["num"] = currNum;
        SocketController.api("Monster.decompose", data, cb, true);
    }

    private void cb(JsonData obj)
    {
        // The award list is shown only when the response contains an addWards key.
        if (((IDictionary)obj).Contains("addWards"))
        {
            DataPort.tip.ViewAwardList(obj["addWards"].ToString());
        }
    }

    public void onClickClose()
    {
        MainController.CloseUIToView("MonsterDisassembly");
    }

    private void OnDestroy()
    {
        DataPort.monsterC.onValueChangedMonster -= ChangeValue;
    }
}
