/*
 * Wraps each value set on Data in a new CommonCellData with num 0 and shows it in one CommonCell,
 * which is created under this transform on first use and reused after that.
 */
using UnityEngine;

public class RankingInfoRole : MonoBehaviour {
	
	private CommonCell _commonCell;
	
	public CommonCell commonCell
	{
		get{ return this._commonCell; }
		set{ this._commonCell = value; }
	}
	
	private object data;
	private CommonCellData da;
	public object Data{
		get{ return this.data; }
		set{
			this.data = value;
			da = new CommonCellData(data, 0);
			da.num = 0;
			if(commonCell == null)
				commonCell = CommonCell.Create(transform);
			commonCell.Data = da;
		}
	}
}
