/*
 * Shows a confirmation popup listing up to three purchases, each with its own cost, plus a total
 * in spar. Show opens it with a RaidsTipVO, and onBeforEnter reads that object back and fills
 * cells through addInfo. setData then sizes the panel and keeps the callback. onClickBuy runs the
 * callback only when spar covers the total, and onClickBClose resets the shared state.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RaidsTipVO{
    public List<string> info;
    public List<int> money;
    public Action cb;

    public RaidsTipVO(List<string> _info,List<int> _money,Action _cb){
        this.info = _info;
        this.money = _money;
        this.cb = _cb;
    }
}

public class RaidsTip : MonoBehaviour{
    /// <summary>
    /// Callback for a confirmed purchase, cleared on close.
    /// </summary>
    Action CB;

    [SerializeField] Text txt_spar;
    [SerializeField] RaidsTip_Cell[] cells;
    [SerializeField] GameObject cont;
    

    /// <summary>
    /// Panel size captured in Awake; its width is kept when the height is changed.
    /// </summary>
    Vector2 oldSizeData;
    Vector2 sizeDelta;
    int currIndex;
    int money = 0;
    RaidsTipVO vo;
    

    void Awake(){
        this.sizeDelta = this.cont.gameObject.GetComponent<RectTransform>().sizeDelta;
        oldSizeData = new Vector2(this.sizeDelta.x,this.sizeDelta.y);
    }

    void Start(){

    }
    public void onBeforEnter(){
        object obj = UIViewPipeline.Get("RaidsTip",false);
        if(obj!= null && obj.GetType() == typeof(RaidsTipVO)){
            this.vo = obj as RaidsTipVO;

            for(int i = 0; i < vo.info.Count;i++){
                this.addInfo(vo.info[i],vo.money[i]);
            }
            this.setData(vo.cb);
        }
    }

    /// <summary>
    /// Fills cells in order and adds to the running total. The fixed cells array limits how many
    /// entries fit.
    /// </summary>
    void addInfo(string info,int _money){
        this.money+= _money;
        this.cells[this.currIndex].setData(info,_money);
        this.currIndex++;
        this.txt_spar.text = "x"+this.money.ToString("N0");
    }

    /// <summary>
    /// With no entries the callback runs at once and the panel is left as is. One, two or three
    /// entries set the height to 558, 620 or 687.
    /// </summary>
    void setData(Action _CB){
        if(this.currIndex == 0){
            if(_CB != null){
                _CB();
            }
            return;
        }

        this.CB = _CB;

        for(int i = 0;i<3;i++){
            if(i< this.currIndex){
                this.cells[i].gameObject.SetActive(true);
            }else{
                this.cells[i].gameObject.SetActive(false);
            }
        }

        if(this.currIndex == 1){
            this.sizeDelta = new Vector2(this.oldSizeData.x,558);
        }else if (this.currIndex == 2){
            this.sizeDelta = new Vector2(this.oldSizeData.x,620);
        }else if( this.currIndex == 3){
            this.sizeDelta = new Vector2(this.oldSizeData.x,687);
        }
        this.cont.gameObject.GetComponent<RectTransform>().sizeDelta = this.sizeDelta;
        // currIndex is reset here, but money keeps the total so onClickBuy can compare it.
        this.currIndex = 0;
    }

    public void onClickBuy(){
        // When short of spar, a prompt offers the charge screen and the popup stays open.
        if (DataPort.user.data.spar < this.money)
        {
            DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
            {
                MainController.OpenUI("Charge");
            } );
            return;
        }else{
            if(this.CB != null){
                this.CB();
            }
        }
        onClickBClose();

        return;
    }

    public static void Show(GameObject _parent,RaidsTipVO _vo){
        MainController.OpenUI("RaidsTip",_parent,_vo);
    }

    public void onClickBClose(){
        money = 0;
        this.currIndex = 0;
        this.CB = null;
        MainController.CloseUIToView("RaidsTip");
    }
}
