/*
 * Holds two small UI pieces. WishCellMatrial shows one wish cost: owned count against required
 * count, drawn in red when short, plus an icon chosen by the item's "index" property. BtnFuncCell
 * shows one feature button. Its name and icon come from a Base_openFunc row when one is set, or
 * from its BtnFuncCellType value otherwise. It can also slide to a position with iTween and then
 * run a callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using LitJson;

public class WishCellMatrial : UIDataController<WishCellMatrialVo>{

    [SerializeField]
    Sprite[] spr_icon;
    [SerializeField]
    Image img_icon;
    [SerializeField]
    Text txt_num;

    public override void UpdateUI(){
        base.UpdateUI();

        // The cost text is parsed into a CommonCellData; its num is the required count and its
        // baseId is the item id.
        CommonCellData ccd = new CommonCellData(Data.costData,0);
        
        int neednum = ccd.num;
        
        int iid =ccd.baseId;
        
        //去查详情表里数据
        Base_item baseItem = DataPort.item.ListBaseItem.Find( delegate ( Base_item d) {
            return  d.id == iid;
        });
        
        User_item user_stone = DataPort.item.GetUserBag(iid);
        if(user_stone != null){
            // Only a count strictly above the need is drawn normally, with counts over 99 shown as
            // "99+". For example owning 150 of 10 gives "99+/10", while owning exactly 10 of 10 is
            // drawn in red.
            if(user_stone.num > neednum){
                if(user_stone.num > 99){
                    txt_num.text = "99+"+"/"+neednum.ToString();
                }else{
                    txt_num.text = user_stone.num+"/"+neednum.ToString();
                }
                
                
            }else{
                txt_num.text = "<color=#ff0000ff>"+user_stone.num+"</color>"+"/"+neednum.ToString();
            }   
        }else{
            
            txt_num.text = "<color=#ff0000ff>"+"0"+"</color>"+"/"+neednum.ToString();
            
        }
        
        // The icon index comes from the item's "index" property and must be a valid index into
        // spr_icon.
        int indexSprite = int.Parse(baseItem.propertyData["index"].ToString());
        img_icon.sprite = spr_icon[indexSprite];

    }
}

public class WishCellMatrialVo{
    public string costData;
}



public class BtnFuncCell : MonoBehaviour {

	[SerializeField]private Image BG;
	[SerializeField]private Image img;

    [SerializeField]
    Sprite sprRoleMan, sprRoleGirl;
	[SerializeField]private Sprite[] sprArr;
	[SerializeField]private LanguageLabel txt_name;
	private Action CB;

	[SerializeField] BtnFuncCellType currType = BtnFuncCellType.z召唤;
	public BtnFuncCellType BtnType {
		get { return currType; }
	}
	private Base_openFunc vo;
	void Start () {
	}

	void OnValidate ()
	{
	}

	public void setIco (Base_openFunc _vo)
	{
		vo = _vo;
		// The row id is taken as the enum value, so ids must match BtnFuncCellType values.
		currType = (BtnFuncCellType)Enum.ToObject (typeof(BtnFuncCellType), vo.id);
		UpdateUI ();
	}
	
	public void setIco (BtnFuncCellType _btnCellType)
	{
		// The row is selected by the enum's number, since an enum's hash code is its underlying
		// value, together with tip=1. If no row matches, UpdateUI falls back to the enum.
		vo = Singleton.Instance.DBH.SelectFirstDB<Base_openFunc> ("base_openfunc", "typeID=" + _btnCellType.GetHashCode () + " and tip=1");
		currType = _btnCellType;
		UpdateUI ();

	}

	public void moveTo (Vector2 endXY, float time, float delayTimer, Action _CB)
	{
		CB = _CB;
		Hashtable h = new Hashtable ();
		h = new Hashtable ();
		h.Add ("delay", delayTimer);
		h.Add ("time", time);
		h.Add ("islocal", true);
		h.Add ("x", endXY.x);
		h.Add ("y", endXY.y);
		// iTween sends "moveToEnd" to this object when the tween ends, which runs the stored
		// callback.
		h.Add ("oncomplete", "moveToEnd");
		iTween.MoveTo (this.gameObject, h);
	}

	void moveToEnd ()
	{
		if (CB != null) {
			CB ();
		}
		
	}


	void UpdateUI ()
	{

        if (vo != null) {
			this.txt_name.text = vo.name2;
			// A tipico of -1 leaves the current sprite in place.
			if(vo.tipico != -1)
			{
				Sprite icon = GetIconFunc(vo.tipico);
				if (icon != null)
				{
					img.sprite = icon;
				}
            }

		} else {
			// Without a row, the name is the element at index 1 of the enum name's ToArray result,
			// and the icon index is the enum value minus 1.
			int id = currType.GetHashCode ();
            
            //默认使用type id
            this.txt_name.text = currType.ToString().ToArray('_', true, true)[1];

            Sprite icon = GetIconFunc (id - 1); 

			if(icon)
			{
				img.sprite = icon;
			}
		}
		img.SetNativeSize ();
	}

    public Sprite GetIconFunc(int iconid){
        Sprite _sprite = null;
        // -1 or an index past the end falls back to sprArr[0]. Index 24 is replaced by a role
        // sprite: roleId 1001 gets sprRoleMan and any other role gets sprRoleGirl.
        if ((iconid != -1)&&(iconid < sprArr.Length)) {
            if (iconid == 24) {
                if(DataPort.user.data.roleId == 1001){
                    _sprite = sprRoleMan;
                }else if(DataPort.user.data.roleId == 3000){
                    _sprite = sprRoleGirl;
                }else{
                    _sprite = sprRoleGirl;
                }

            } else {
                _sprite = sprArr [iconid];
            }
        }
        // A missing sprite, including an unassigned role sprite, also falls back to sprArr[0].
        if (_sprite == null) {
            _sprite = sprArr[0];
        }
        
        return  _sprite;
    }

}
