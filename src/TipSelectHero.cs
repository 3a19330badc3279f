/*
 * Lists the player's pets that qualify for a reset and lets the user pick one. OnBeforeShow keeps
 * the non-role pets at or above the level in base_revive row 5, sorts them and reloads the grid.
 * Each cell gets selectPet as its callback, which stores the pet and moves the highlight into that
 * cell. OnClickEnter passes the chosen pet to ResetHero and closes the view, and OnDestroy tells
 * ResetHero to show its model again.
 */
using System.Collections.Generic;
using UnityEngine;

public class TipSelectHero : GridDataListController<User_pet>
{
    [SerializeField]
    RectTransform selectEff;
    User_pet currSelectPet;
    protected override void Awake()
    {
        base.Awake();
        // The highlight stays hidden until a pet is picked, and the prefab cell is hidden so that
        // only the cells activated in OnUpdateCell appear.
        selectEff.gameObject.SetActive(false);
        prefabCell.gameObject.SetActive(false);
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
        List<User_pet> petList = DataPort.pet.GetAllUserPet();
        dataList = new List<User_pet>();
        Base_revive _revive = Singleton.Instance.DBH.SelectFirstDB<Base_revive>("base_revive", "id=" + 5, string.Empty);
        for (int i = 0; i < petList.Count; i++)
        {
            // The row's param is parsed as the minimum level; a param of "60" keeps only pets at
            // level 60 or higher.
            if (petList[i].lv >= int.Parse(_revive.param) && (!petList[i].IsRole()))
            {
                dataList.Add(petList[i]);
            }
        }
        // The order is level descending, then quality descending; pets equal in both compare as 0,
        // and List.Sort does not keep their order fixed.
        dataList.Sort(sortPet);
        Reload();
    }
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        base.OnUpdateCell(cell, i);
        ResetHeroCell heroCell = cell.GetComponent<ResetHeroCell>();
        cell.gameObject.SetActive(true);
        heroCell.setData(dataList[i], selectPet);
    }

    void UpdateUI()
    {
        
    }
    void selectPet(User_pet up, Transform _cont)
    {
        currSelectPet = up;
        // The highlight is reparented into the chosen cell, and its anchored position is then
        // zeroed to place it at the cell's anchor.
        selectEff.transform.SetParent(_cont, true);
        selectEff.anchoredPosition = new Vector3(0, 0);
        selectEff.gameObject.SetActive(true);
    }
    int sortPet(User_pet a, User_pet b)
    {
        if (a.lv > b.lv)
            return -1;
        else if (a.lv < b.lv)
            return 1;
        else
        {
            if (a.BasePet.quality > b.BasePet.quality)
                return -1;
            else if (a.BasePet.quality < b.BasePet.quality)
                return 1;
        }

        return 0;
    }
    public void OnClickEnter()
    {
        if (currSelectPet!=null && ResetHero.Instance)
        {
            ResetHero.Instance.updataPetModle(currSelectPet);
        }
        OnClickClose();
    }
    public void OnClickClose()
    {
        MainController.CloseUI("TipSelectHero", false);
    }
    void OnDestroy()
    {
        if (ResetHero.Instance)
        {            
            ResetHero.Instance.showHideModel(true);
        }

    }
}
