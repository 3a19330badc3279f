/*
 * Fills a row of bag slots from a mixed list of pets, items and other objects: each entry i is
 * drawn in container conts[i], shown by a CommonCell in cells[i], and may get an action button
 * buttons[i]. init stores the list and calls updataUI. updataUI first strips and hides every
 * button, then reuses or creates each cell, sets its data, lets SetButtom decide whether a summon
 * or craft button appears, and marks equipped gear. Clicking a cell opens a detail tip. OnDestroy
 * releases the listeners and the cells.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using LitJson;

public class Cell_BagCount : MonoBehaviour {
    
    
    /// <summary>
    /// Cells created so far, indexed in step with listData, conts and buttons; the list grows only
    /// and is reused on every refresh.
    /// </summary>
    private List<CommonCell> cells;
    /// <summary>
    /// Entries shown by the last init call; entry i is drawn in conts[i], so the list must not be
    /// longer than conts or buttons.
    /// </summary>
    private List<object> listData;

    private Action<object> callBack;


    [SerializeField]
    private GameObject[] conts;
    
    [SerializeField]
    private Button[] buttons;
    
    void Start () {
        
    }
    
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_list">List list.</param>
    /// <param name="_callBack">Call back.</param>
    public void init(List<object> _list , Action<object> _callBack){
        // The callback is stored before the refresh, so it is already set while updataUI runs.
        callBack = _callBack;
        listData = _list;
        updataUI();
        
    }

    /// <summary>
    /// Removes every click listener and hides every button, so each refresh starts clean and
    /// SetButtom adds at most one listener per button; without this, listeners from earlier
    /// refreshes would pile up on the same button.
    /// </summary>
    private void ClearCallUpButton(){
        foreach(Button tempButton in buttons){
            tempButton.onClick.RemoveAllListeners();
            tempButton.gameObject.SetActive(false);
        }
    }
    
    
    
    
    private void updataUI(){
        // Every button is hidden here; entries that are neither pets nor items keep their button
        // hidden because SetButtom does nothing for them.
        ClearCallUpButton();
        
        if (cells == null) {
            cells = new List<CommonCell> ();
        }
        // Entry i reuses cells[i] when that cell already exists and creates it otherwise.
        for (int i = 0; i < listData.Count; i++) {
            
            if(cells.Count > 0 && i < cells.Count){
                
                CommonCellData ccd = null;
                
                // Pets are shown by a text id made from the base pet id and the card value; for
                // example id 12 with card 30 gives "pf_12:30".
                if(listData[i].GetType() == typeof(User_pet)){
                    string pid = "pf_"+ (listData[i] as User_pet).BasePet.id+":"+ (listData[i] as User_pet).card;
                    ccd = new CommonCellData(pid);
                    ccd.hideNum = false;
                    cells[i].Data = ccd;
                }else{
                    ccd = new CommonCellData(listData[i]);
                    
                    cells[i].Data = ccd;
                }
                    
                    // SetButtom reads cells[i].Data, so the cell data must be set first.
                    SetButtom(listData[i],i);
                // 赋值操作
                conts[i].gameObject.SetActive(true);
                setIsPutOn(i);
            }else{
                // New cell in the "cont" child of conts[i], with a click handler; it must be added
                // to cells before SetButtom, which indexes cells by i.
                CommonCell cell = null;
                if (listData[i].GetType() == typeof(User_pet)) {
                    // 创建一个
                    cell = CommonCell.Create (conts[i].transform.FindChild ("cont"));
                    string pid = "pf_"+ (listData[i] as User_pet).BasePet.id+":"+ (listData[i] as User_pet).card;
                    cell.Data = new CommonCellData(pid);
                    
                }else{
                    cell = CommonCell.Create (conts[i].transform.FindChild ("cont"),listData[i]);

                }
                cell.onPointerClick += Click;
                cells.Add(cell);
                SetButtom(listData[i],i);
                
                setIsPutOn(i);
                
            }
            
            
        }
        
        // Containers past the end of the current list are hidden, so a shorter list leaves no old
        // entries on screen.
        for (int j = listData.Count; j < cells.Count; j++) {
            conts[j].gameObject.SetActive (false);
        }

    }

    /// <summary>
    /// Decides what buttons[index] shows for one entry. A pet that can be summoned gets a summon
    /// button. A fragment item (base type 3) whose count reaches its threshold gets a craft button.
    /// The cell's count is hidden whenever a button is shown, and the data is assigned again so the
    /// cell redraws.
    /// </summary>
    private void SetButtom(object obj ,int index){
        
        if (obj.GetType () == typeof(User_pet)) {

            User_pet up = obj as User_pet;
            
            Base_pet bp = up.BasePet;
            
            CommonCellData ccd = cells[index].Data;

         
            // The summon button text comes from language key 20. Its click sends the pet pid to
            // "Composite.SynthesisPet". Before the request it closes the title receiver and calls
            // CardAnimManager.setListOld.
            if (DataPort.pet.IsUserPetCanCallUp (up.pid)) {
                
                buttons[index].gameObject.SetActive(true);
                buttons[index].transform.FindChild("txt").GetComponent<Text>().text = Language.Get(20, null, '#');;
                buttons[index].onClick.AddListener(()=>{
                        JsonData jd = new JsonData ();
                        jd ["pid"] = up.pid;
                        DataPort.titleRecevie.Close();
                        CardAnimManager.setListOld();
                        // On reply the pet is looked up again by pid, the hero effect plays, the
                        // scene is shown again when the effect finishes, the hero screen reloads
                        // if one exists, and the stone page is refreshed.
                        SocketController.api ("Composite.SynthesisPet", jd, d => {

                            List<User_pet> listOldUpet = new List<User_pet>();
                            listOldUpet.Add(DataPort.pet.GetUserPetPID(up.pid));

                            CardAnimManager.onShowHeroEff(listOldUpet, null, true,()=>{
                                ControllerScene.instance.setShowHideScene (true);
                            });

                            if(HeroController.Instance != null){
                                HeroController.Instance.ReLoadCardReturn();
                            }

                            Panel_Bag.instance.OnClickStone();//再刷新石头页面
                        });
                });
                
                cells[index].Data.hideNum = true;
            }else{
                buttons[index].gameObject.SetActive(false);
                cells[index].Data.hideNum = false;
            }
            // 以下为一个优化点，在UiDataController里，但这里没有用UIDataController的父类
            //所以需要重新赋值一遍
            cells [index].Data = ccd;
            
        } else if (obj.GetType () == typeof(User_item)) {
            
            User_item ui = obj as User_item;
            
            //去查详情表里数据
            Base_item base_Item = DataPort.item.ListBaseItem.Find (p => {
                // Base item row whose id matches the item's iid.
                return p.id == ui.iid;
            });


            //当碎片数量达到血条上限之后显示UI
            CommonCellData ccd = cells[index].Data;
            
            //如果为神器的碎片才会进下面分支
            if (base_Item.type == 3) {

                // The base item's property is JSON. "num" is the fragment count needed to craft,
                // and "equipID" is the equipment that gets crafted.
                JsonData jd = LitJson.JsonMapper.ToObject (base_Item.property);
                int need_num = (int)jd ["num"];//阙值。碎片达到这个值，即可合成一个神器
                string equipID = (string)jd ["equipID"];//需要合成的神器ID
                int per = (int)jd ["per"];//碎片UI血条显示的时候，碎片除以百分比
            
                Base_equip beA = DataPort.equip.ListBaseEquip.Find (p => {
                    return p.id.ToString () == equipID;
                });

                // The craft button appears once the owned count reaches the threshold; for example
                // with num 50, owning 50 or more shows it. It sends the item iid to
                // "Composite.SynthesisEquip", shows the "addWards" awards from the reply, and
                // updates the hero equipment view if a hero screen exists.
                if (ui.num >= need_num) {// 当拥有神器碎片大于需求的时候
                    buttons[index].gameObject.SetActive(true);
                    buttons[index].transform.FindChild("txt").GetComponent<Text>().text = Language.Get(12060,null,'#');
                    buttons[index].onClick.AddListener(()=>{
                        JsonData jdcon = new JsonData ();
                        jdcon ["iid"] = ui.iid;
                        SocketController.api ("Composite.SynthesisEquip", jdcon, d => {
                            DataPort.tip.ViewAwardList((string) d ["addWards"]);
                                                        
                            if(HeroController.Instance != null){
                                HeroController.Instance.UpdateUIEquipOnCurrentPosition();
                            }
                        });
                        
                    });
                    
                    ccd.hideNum = true;
                } else {
                    ccd.hideNum = false;
                    buttons[index].gameObject.SetActive(false);
                }

                cells [index].Data = ccd;
            } else {
                // Items of other base types never get a button, and their count stays visible.
                ccd.hideNum = false;
                cells [index].Data = ccd;
                buttons[index].gameObject.SetActive(false);
            }
        }
        
    }

    /// <summary>
    /// Turns on the "putOn" marker of conts[i] only for a User_equip whose position is above 0; any
    /// other entry type hides it.
    /// </summary>
    private void setIsPutOn (int i)
    {
        if (listData [i].GetType () == typeof (User_equip)) {
            User_equip ue = listData [i] as User_equip;
            if (ue.position > 0) { // 大于0代表已经被穿戴
                conts [i].transform.FindChild ("putOn").gameObject.SetActive (true);
            } else {
                conts [i].transform.FindChild ("putOn").gameObject.SetActive (false);
            }
        } else {
            conts [i].transform.FindChild ("putOn").gameObject.SetActive (false);
        }
    }

    //在tip里显示此条物体的详细信息
    void Click (CommonCell _cell)
    {
        // Cells with type "pf" open their tip by a text id rebuilt from the base pet id and the
        // cell's number. Runes open the tip of their base rune. Anything else passes its own data
        // to the tip.
        if (_cell.Data.strType == "pf") {

            string str = "pf_"+(_cell.Data.originData as Base_pet).id+":"+_cell.Data.num;

            DataPort.tip.ShowTipAll(str);

        } else if(_cell.Data.originData.GetType() == typeof(User_rune)){
            DataPort.tip.ShowTipAll((_cell.Data.originData as User_rune).BaseRune);
        }else{
            
            DataPort.tip.ShowTipAll(_cell.Data.originData);

        }
    }
    
    /// <summary>
    /// 销毁资源
    /// </summary>
    void OnDestroy(){
        // Listeners are cleared and each cell's Clear is called before the lists are dropped.
        ClearCallUpButton();
        if ((cells != null)) {
            for (int i = 0; i < cells.Count; i++) {
                cells [i].Clear ();
            }
        } 
        cells = null;
        listData = null;
    }
    


}
