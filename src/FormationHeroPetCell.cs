/*
 * One row of the hero formation list. It shows a pet's icon, name and fight power, or a button to
 * obtain the pet when its level is 0 or below. Clicking the icon reports the pet and row index
 * through callBack. The obtain button sends a synthesis request, reloads the pet and reports it
 * through callBackGetHeroPet.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using DarkTonic.MasterAudio;
using System;
using UnityEngine.UI;

public class FormationHeroPetCell : MonoBehaviour
{
    [SerializeField]
    private Transform icoCont;

    [SerializeField]
    private Text txt_power;

    [SerializeField]
    private Text txt_name;
    [SerializeField]
    private GameObject PowerObj;
    [SerializeField]
    private Button BtnGetHeroPet;

    private User_pet vo;
    private CommonCell cell;
    public Action<User_pet, int> callBack;
    public Action<User_pet, int> callBackGetHeroPet;
    public int index;
    public void setData(User_pet _vo)
    {
        vo = _vo;
        updataUI();
    }

    void updataUI()
    {
        if (vo == null) return;
        // A positive upgrade is appended to the name, so upgrade 2 gives "Name +2". Zero or below
        // adds nothing.
        txt_name.text = vo.BasePet.name + (vo.upgrade > 0 ? " +" + vo.upgrade : string.Empty);
        PowerObj.SetActive(vo.lv > 0);
        BtnGetHeroPet.gameObject.SetActive(vo.lv <= 0);
        // "N0" formats with group separators and no decimals.
        txt_power.text = string.Empty + vo.FightPower.ToString("N0") ; 
        CommonCellData icoData = new CommonCellData(vo);
 
        // The icon cell is created once and reused. Only its data changes on later updates.
        if (cell == null)
        {
            cell = CommonCell.Create(icoCont);
            cell.onPointerClick = OnClickCommonCell;
        }
 
        cell.Data = icoData;
    }

    public void OnClickCommonCell( CommonCell _commonCell= null)
    {
        OnClickFomation();
    }
    //上阵
    public void OnClickFomation()
    {
        MasterAudio.PlaySound("Click2");
        if (callBack != null)
        {
            // The tutorial step advances only when a click handler is attached.
            Teach.StepNext(-1, -1);
            callBack(vo,index);
        }
    }
    //获得英雄
    public void OnClickGetHeroPet()
    {

        JsonData j = new JsonData();
        j["pid"] = vo.pid;
        DataPort.titleRecevie.Close();
        CardAnimManager.setListOld();
        // On reply, the pet is looked up again by pid, so later calls and the parent list both
        // receive the refreshed object.
        SocketController.api("Composite.SynthesisPet", j, (_data) =>
        {
            vo = DataPort.pet.GetUserPetPID(vo.pid);
            CardAnimManager.onShowHeroEff(new List<User_pet>() { vo },null , true, null, false);
            if (callBackGetHeroPet != null)
            {
                callBackGetHeroPet(vo, index);
            }
            updataUI();
            return;
        },true);
    }

    /// <summary>
    /// Clears the icon cell and drops both handlers, so the destroyed row cannot be called back.
    /// </summary>
    void OnDestroy()
    {
        if (cell != null)
        {
            cell.Clear();
        }
        cell = null;
        callBack = null;
        callBackGetHeroPet = null;
    }
}
