/*
 * Wraps one CommonCell under this transform. setCreate creates it once and must run before
 * setData. Destroying the object clears the cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipAwardCell : MonoBehaviour {
	
	private CommonCell commonCell;
	private object data;

    public void setCreate(){ 
        if(commonCell == null) 
        {
            commonCell = CommonCell.Create(transform);
        }
    }
    
    
    public void setData(CommonCellData _data) { 
        commonCell.Data = _data;
    }

	void OnDestroy(){
		if( commonCell != null ) {
			commonCell.Clear();
		}
		commonCell = null;
		data = null;
    }
}
