/*
 * Shows the equipment won in a draw, either in one cell or in a set of prebuilt cells, and holds
 * back the result buttons until the cells report their reveals. setData copies and sorts the draw,
 * turns on the skip button and resets the reveal count. openBoxFirst then reveals each cell with
 * its effect, while onClickSkip fills all cells at once. Box and camera animations go through the
 * CardAnimCtrl on the same object. chouAgain clears the cells before loading a new draw through
 * the static instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

/// <summary>
/// 抽到装备的时候对抽到的装备进行展示
/// </summary>
public class CardAnimEquipEff : MonoBehaviour 
{
    [SerializeField]
    private GameObject btns;//按钮区域

    [SerializeField]
    private Button btn_skip;//按钮区域

    ///<summary>对抽了10次的卡牌帧动画管理</summary>
    [SerializeField]
	private GameObject tensParent;

	[SerializeField]
	private CardEquip_Cell cellTenRes;

	private List<CardEquip_Cell> cellTenArrs;

    [SerializeField]
    private CardEquip_Cell cellOne;

    [SerializeField]
    private Animator fx_get;

    /// <summary>
    /// 英雄动画控制器
    /// </summary>
    private CardAnimCtrl cardAnimCtrl;
    private bool isTen;

    public static CardAnimEquipEff instance;

    private static string cacheKey = "loadHeroCard";
    private System.Action againFunc;
    void Awake()
    {
        MasterAudio.StopAllPlaylists();//停止所有
        btn_skip.gameObject.SetActive(false);
        fx_get.PlayInFixedTime("恭喜你获得不可见");
    }

    void Start () 
    {
        instance = this;
        // Requires a CardAnimCtrl on the same GameObject, because every box and camera call goes
        // through it.
        cardAnimCtrl = GetComponent<CardAnimCtrl>();
        CardAnimManager.instance.playSound("ChouCardBGM",true);
    }

    void delayPlaySound()
    {
        
            CardAnimManager.instance.playSound("ChouCardBGM",true);
        
    }

    public void setData(List<Base_equip> _list,System.Action	_againFunc)
    {
        // A null list returns early and leaves the previous draw's data and button state
        // unchanged.
        if(_list == null)return;
        oldList = _list;
        listData = new List<Base_equip>();
        // The sort works on a copy, so the caller's list keeps its order.
        listData.AddRange(oldList);
        softPass(listData);
        againFunc = _againFunc;
        isTen = false;
        showNum = 0;
		if(_list.Count>1)
		{   
			// The multi-draw cells are looked up only once. They are the children named
			// cellparent, cellparent (1), cellparent (2) and so on under tensParent's parent, as
			// many as the first multi-draw list holds. Later draws reuse that list.
			if(cellTenArrs == null)
			{
				cellTenArrs = new List<CardEquip_Cell>();
				CardEquip_Cell _tmpCell = null;
				string strPath = "cellparent";
				for (int i = 0; i < _list.Count; i++) 
				{
					if(i>0)
					{
						strPath = "cellparent (" + i + ")";
					}
					_tmpCell = tensParent.transform.parent.transform.FindChild(strPath).gameObject.GetComponent<CardEquip_Cell>();
					cellTenArrs.Add(_tmpCell);
				}
			}
            isTen = true;
        }
        fx_get.PlayInFixedTime("恭喜你获得不可见");
        btns.gameObject.SetActive(false);

        btn_skip.gameObject.SetActive(true);
        CardAnimManager.instance.playSound("ChouCardStart");
    }

    //播放装备盒子的动画
	public void playShowEquipBox()
    {
        cardAnimCtrl.playShowEquipBox();
    }
    //开启盒子动画结束之后的操作，隐藏开启按钮，显示装备
    public void openBoxFirst()
    {
        btn_skip.gameObject.SetActive(false);
        showCell();

    }

    private void showCell()
    {
        fx_get.PlayInFixedTime("恭喜你获得");
        if(isTen)
        {
            for (int i = 0; i < listData.Count; i++) 
            {
                // Indices 0 to 5 pass 0.5 and later ones pass 0.4. The third argument grows by 0.3
                // per cell, so cell 3 passes 0.9.
                cellTenArrs[i].setDataOpenEff(listData[i],i <= 5?0.5F:0.4F,i * 0.3f,CellCB);
            }
        }
        else
        {
            cellOne.setDataOpenEff(listData[0],0.4F,0, CellCB);
        }
    }

    public void showHideEff(bool _isShow)
    {
        if(isTen)
        {
            if(listData == null||cellTenArrs == null)
            {
                return;
            }
            for (int i = 0; i < listData.Count; i++) 
            {
                cellTenArrs[i].setEffShow(_isShow);
            }
        }
        else
        {
            if(listData == null||cellOne == null)
            {
                return;
            }
            cellOne.setEffShow(_isShow);
        }
    }

    /// <summary>
    /// Bubble sort into descending quality. Each pass carries the highest remaining quality down to
    /// index i. Equal qualities never swap, so ties keep their drawn order. For example, qualities
    /// 2, 5, 3 become 5, 3, 2.
    /// </summary>
    private void softPass(List<Base_equip> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = list.Count - 1; j > i; j--)
            {
                if (list[j - 1].quality < list[j].quality)
                {
                    Base_equip item = list[j - 1];
                    list[j - 1] = list[j];
                    list[j] = item;
                }
            }
        }
    }

    List<Base_equip> oldList;

    List<Base_equip> listData;
    int showNum = 0;

    private void CellCB()
    {
        if(isTen)
        {
            showNum++;
            // In a multi draw the buttons appear only after ten callbacks, whatever the number of
            // cells revealed. A single draw shows them on its one callback.
            if(showNum >= 10)
            {//十次抽完的时候，创建按钮
                btns.gameObject.SetActive(true);
            }
        }
        else
        {
            btns.gameObject.SetActive(true);
        }
    }

    public void onClickAgain()
    {
        if(againFunc != null)
            againFunc();
    }

    public void onClickBack()
    {
        // The manager is closed only if it still exists. The title receiver is opened and advanced
        // in either case.
        if(CardAnimManager.instance)
            CardAnimManager.instance.Close();
        DataPort.titleRecevie.Open();
        DataPort.titleRecevie.NextStep();
    }

    public void onClickSkip()
    {
        //停止播放动画
        fx_get.PlayInFixedTime("恭喜你获得");
        MasterAudio.StopBus("card");
        cardAnimCtrl.skipAnimEquip();
        //显示装备
        if(isTen)
        {
            //多次抽取
			for (int i = 0; i < cellTenArrs.Count; i++) 
			{
				// Each cell is cleared and then filled without the reveal effect, so listData
				// needs at least as many entries as cellTenArrs.
				cellTenArrs[i].clear();
				cellTenArrs[i].setData(listData[i]);
			}
        }
        else
        {
            //单次抽取
            cellOne.clear();
            cellOne.setData(listData[0]);
        }
        // Skipping shows the result buttons directly instead of waiting for CellCB.
        btns.gameObject.SetActive(true);
        btn_skip.gameObject.SetActive(false);
    }

    public bool chouAgain(List<Base_equip> _list,System.Action	_againFunc)
    {
        
        // Returns false without changing anything when no instance is alive. Otherwise it clears
        // this object's cells for its current mode, then replays the box and loads the new list.
        if(instance)
        {
            MasterAudio.StopBus("card");
            if (isTen)
            {
                for (int i = 0; i < cellTenArrs.Count; i++)
                {
                    cellTenArrs[i].clear();
                }
            }
            else
            {
               
                cellOne.clear();
            }
            instance.cardAnimCtrl.playAgainEquip();
            instance.setData(_list,_againFunc);
            return true;
        }
        return false;
    }

    void OnDestroy()
    {
        MasterAudio.StopBus("card");
        // Clearing the static instance makes later chouAgain calls return false. Audio is then
        // handed back to MainController if it exists.
        instance = null;
        if (MainController.instance)
        {
            MainController.instance.setAudio();
        }
    }
}
