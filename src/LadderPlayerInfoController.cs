/*
 * Ladder version of the ranking info popup. onEnterState reads a LadderPlayerInfoVo from
 * UIViewPipeline and fills in the name, the level, the data text and one slot per pet. Slots
 * beyond the pet count are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LadderPlayerInfoController : Rank.RankingInfo
{
    private LadderPlayerInfoVo _vo;
    void Start()
    {

    }

    void Update()
    {

    }

    public void onEnterState()
    {
        _vo = UIViewPipeline.Get("ladderPlayerInfo") as LadderPlayerInfoVo;
        SetData(_vo.rvo, _vo.pets);
    }

    public override void onClickClose()
    {
        base.onClickClose();
        MainController.CloseUI("ladderPlayerInfo", false);
    }
    public override void SetData(Rank.RankingVo data, List<User_pet> pets)
    {
        txtName.text = data.name;
        txtLv.text = "Lv." + data.lv.ToString();
        txtData.text = Language.Get(25027, new string[] { data.data }, '#');
        int count = 0;
        int i = 0;
        count = pets.Count;
        // The first loop fills slots 0 to pets.Count minus one, and the second continues with the
        // same i to hide the rest. With 3 pets and 5 slots, slots 3 and 4 are hidden. pets.Count
        // must not exceed listItems.Count.
        for (; i < count; i++)
        {
            listItems[i].gameObject.SetActive(true);
            listItems[i].Data = pets[i];
            // Each filled slot's portrait component is switched off.
            listItems[i].commonCell.enabled = false;
        }

        count = listItems.Count;
        for (; i < count; i++)
        {
            listItems[i].gameObject.SetActive(false);
        }
    }
    void OnDestroy()
    {
        if (_vo != null)
        {
            _vo.remove();
        }
        _vo = null;
    }
}
