/*
 * Shows detail for one base monster: its icon, name, description, owned count and source chapter,
 * plus a two-column list of the level-1 groups that contain it. Each group is coloured by whether
 * a group with the same chapter and type is active in the player's copies. The owned count is
 * refreshed on monster-change events and decides whether the disassembly view can open with the
 * user record. The text container is resized to the left column's height after the list is filled
 * and again after showing.
 */
using LitJson;
using SimpleSQL;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MonsterInfo : UIViewController<Base_monster>
{
    [SerializeField]
    private Text txt_name;//名称
    [SerializeField]
    private Text txt_num;//持有数量
    [SerializeField]
    private Text txt_info;//信息
    [SerializeField]
    private Text txt_group;//组合信息
    [SerializeField]
    private Text txt_propertyA;//左边属性
    [SerializeField]
    private Text txt_propertyB;//右边属性
    [SerializeField]
    private Text txt_LvA;//左边等
    [SerializeField]
    private Text txt_LvB;//右边等级
    [SerializeField]
    private RectTransform rectTxtCont;
    [SerializeField]
    private Text txt_way;
    [SerializeField]
    private Transform cellParent;

    private CommonCell cell;

    private List<Base_monster_group> listGroup;
    private User_monster usm;


    private void Start()
    {
        WeakTip.onClickBtnNext(this, "MonsterInfo");
        DataPort.monsterC.onValueChangedMonster += onValueChangedInfo;
    }

    private void onValueChangedInfo(User_monster obj)
    {
        // Refreshes only the owned-count label; the group list is not rebuilt here.
        usm = DataPort.monsterC.GetMonsterBuyMid(Data.id);
        if (usm == null)
        {
            txt_num.text = Language.Get(26026) + "0";
        }
        else
        {
            txt_num.text = Language.Get(26026) + usm.num;
        }
    }


    protected override void OnAfterShow()
    {
        // Repeats the resize from setProperty once the view is shown, using the left column's
        // current height.
        Vector2 currSize = new Vector2(rectTxtCont.rect.width, txt_propertyA.GetComponent<RectTransform>().rect.height);
        rectTxtCont.sizeDelta = currSize;
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public override void UpdateUI()
    {
        if (Data == null)
        {
            return;
        }
        if (cell == null)
        {
            cell = CommonCell.Create(cellParent);
        }
        CommonCellData ccd = new CommonCellData(Data);
        // The icon data carries a count of zero; the owned count is shown in txt_num instead.
        ccd.num = 0;
        cell.Data = ccd;


        usm = DataPort.monsterC.GetMonsterBuyMid(Data.id);
        if (usm == null)
        {
            txt_num.text = Language.Get(26026) + "0";
        }
        else
        {
            txt_num.text = Language.Get(26026) + usm.num;
        }

        txt_name.text = Data.name;
        txt_info.text = Data.info;

        // Only a copy in the same chapter with pass 1 supplies the source text; otherwise the
        // source label is blank.
        Base_monster_copy _currBase = DataPort.monsterC.listBaseCopy.Find(p => { return p.part == Data.chapter && p.pass == 1; });
        if (_currBase != null)
        {
            txt_way.text = Language.Get(26027) + _currBase.chapterName;
        }
        else
        {
            txt_way.text = string.Empty;
        }
        setProperty();
    }

    /// <summary>
    /// 属性计算
    /// </summary>
    private void setProperty()
    {
        // The filtered list is cached on the first call, so it matches the Data present at that
        // time, and later calls reuse it.
        if (listGroup == null)
        {
            listGroup = Singleton.Instance.DBH.SelectDB<Base_monster_group>("base_monster_group", "lv=1");
            string idStr = string.Empty;
            int _lenn1 = 0;
            Base_monster_group info;
            bool isIn = false;
            for (int i = 0; i < listGroup.Count; i++)
            {
                isIn = false;
                info = listGroup[i];
                _lenn1 = info.monsterArr.Length;
                for (int j = 0; j < _lenn1; j++)
                {
                    // The part before ':' is split at '_' and its second piece is compared with
                    // the monster id; for example, mo_12:3 matches id 12.
                    string[] _temp = info.monsterArr[j].ToArray(':');
                    idStr = _temp[0].ToArray('_')[1];
                    if (idStr.Equals(Data.id.ToString()))
                    {
                        isIn = true;
                    }
                }
                if (!isIn)
                {
                    // Stepping i back after RemoveAt keeps the next group from being skipped.
                    listGroup.RemoveAt(i);
                    i--;
                }
            }
        }
        List<User_monster_copy> _buyCopy = DataPort.monsterC.GetCopyAll();
        int itemlen = _buyCopy.Count;
        int len = listGroup.Count;
        string _leftStr = string.Empty;
        string _rightStr = string.Empty;
        string _leftLv = string.Empty;
        string _rightLv = string.Empty;
        string _tempName = string.Empty;
        string _tempLvName = string.Empty;
        int currInNum = 0;

        Base_monster_group _currBase = null;
        for (int i = 0; i < len; i++)
        {
            _currBase = null;
            // Searches the active groups of every user copy for one with the same chapter and
            // type; setting k and j to their limits ends both loops at the first match.
            for (int j = 0; j < itemlen; j++)
            {
                List<Base_monster_group> _currGroup = _buyCopy[j].getActivBaseGroup();
                for (int k = 0; k < _currGroup.Count; k++)
                {
                    if (_currGroup[k].chapter == listGroup[i].chapter && _currGroup[k].type == listGroup[i].type)
                    {
                        _currBase = _currGroup[k];
                        k = _currGroup.Count;
                        j = itemlen;
                    }
                }
            }
            _tempName = string.Empty;
            _tempLvName = string.Empty;
            // A matched group shows the active group's name and level and counts toward currInNum.
            // An unmatched group shows the level-1 name and an empty level line, so each level
            // line stays next to its name line.
            if (_currBase != null)
            {
                _tempName = "<color=#A95612>" + _currBase.name + "</color>";
                _tempLvName = "<color=#A95612>Lv." + _currBase.lv + "</color>";
                currInNum += 1;
            }
            else
            {
                _tempName = "<color=#A17A3F>" + listGroup[i].name + "</color>";
            }
            // Even indices go to the left column and odd ones to the right; for example, five
            // groups give three left lines and two right lines.
            if (i % 2 == 0)
            {
                _leftStr += _tempName + "\n";
                _leftLv += _tempLvName + "\n";
            }
            else
            {
                _rightStr += _tempName + "\n";
                _rightLv += _tempLvName + "\n";
            }
        }
        // For example, 2 matched out of 5 groups shows (2/5).
        txt_group.text = Language.Get(26020) + "（" + currInNum + "/" + len + "）";
        txt_propertyA.text = _leftStr;
        txt_propertyB.text = _rightStr;

        txt_LvA.text = _leftLv;
        txt_LvB.text = _rightLv;

        Vector2 currSize = new Vector2(rectTxtCont.rect.width, txt_propertyA.GetComponent<RectTransform>().rect.height);
        rectTxtCont.sizeDelta = currSize;
    }
    public void onClickGetWay()
    {
        DataPort.tip.ViewGetWayTo("mo_" + Data.id);
    }
    /// <summary>
    /// 点击分解
    /// </summary>
    public void onClickDisassembly()
    {
        // A missing record or zero owned shows a tip instead of opening the disassembly view,
        // which is given the user record as its data.
        if (usm == null || (usm != null && usm.num <= 0))
        {
            DataPort.tip.ViewSys(Language.Get(26028));
            return;
        }
        MainController.OpenUI("MonsterDisassembly", MainController.ContainerFrontTop, usm);
    }
    public void onClickClose()
    {
        MainController.CloseUIToView("MonsterInfo");
    }

    private void OnDestroy()
    {
        DataPort.monsterC.onValueChangedMonster -= onValueChangedInfo;
    }
}
