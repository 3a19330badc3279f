/*
 * Hosts a pooled ItemCell under this object's RectTransform, created in Awake or Init, and
 * forwards each member to it, so callers can hold this layer in place of the cell.
 */
using UnityEngine;

// 修复Cell和Tip的双向引用问题，特添加此面板用于挂载UI
public class ItemLayer : MonoBehaviour, IItemCells
{	
    public ItemCell itemCell{ get; set;}

	public bool Cell {
		get {
			// Uses the bool conversion of UnityEngine.Object, which is false when the cell is null
			// or destroyed.
			return (bool)itemCell;
		}
	}	
	public bool IsGrey { get { return itemCell.IsGrey; } }

	void Awake()
	{	
		Init();
	}	
	public void Init()
	{	
		// Calling Init again once a cell exists does nothing.
		if(itemCell==null)
		{
			itemCell = ItemCell.CreateItem(GetComponent<RectTransform>());
		}	
	}
	public void SetBorder(int width)
	{	
		itemCell.SetBorder (width);		
	}
	public void SetButtonEnabled(bool enabled)
	{	
		itemCell.SetButtonEnabled (enabled);
	}
	public void UpdateData()
	{	
		itemCell.UpdateData();
	}
	public void OnClick()
	{	
		itemCell.OnClick ();
	}

	public void SetTip(bool tip, bool isUseTweener = true){
		itemCell.SetTip (tip, isUseTweener);
	}

	public void SetGrey(bool grey ,bool black = true)
	{
		itemCell.SetGrey(grey, black);
	}

	public ItemCell.OnClickItemCell delegateOnClick
	{
		get
		{
			return itemCell.delegateOnClick;
		}
		set
		{
			itemCell.delegateOnClick = value;
		}
	}
	public ItemData Data
	{
		get
		{
			return itemCell.Data;
		}
		set
		{
			itemCell.Data = value;
		}
    }
    public bool isNeedTeamSign
    {
        get { return itemCell.isNeedTeamSign; }
        set { itemCell.isNeedTeamSign = value; }
    }

	public bool EquipSign {
		get {
			return itemCell.EquipSign;
		}
	}

    public bool isNeedEquipSign
    {
        get { return itemCell.isNeedEquipSign; }
        set { itemCell.isNeedEquipSign = value; }
    }

	public void HiddenTxtAmount()
	{
		itemCell.HiddenTxtAmount();
	}

	public void IsShowTxtAmount(bool flag = false)
	{
		itemCell.IsShowTxtAmount(flag);
	}
}
