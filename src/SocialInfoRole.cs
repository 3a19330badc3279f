/*
 * Shows a CommonCell for any assigned data object, creating the cell under this transform on the
 * first assignment and reusing it afterwards, with num set to 0.
 */
using UnityEngine;

public class SocialInfoRole : MonoBehaviour
{
	private CommonCell _commonCell;

	private object data;

	private CommonCellData da;

	public CommonCell commonCell
	{
		get
		{
			return _commonCell;
		}
		set
		{
			_commonCell = value;
		}
	}

	public object Data
	{
		get
		{
			return data;
		}
		set
		{
			data = value;
			da = new CommonCellData(data, 0);
			da.num = 0;
			if (this.commonCell == null)
			{
				this.commonCell = CommonCell.Create(base.transform);
			}
			this.commonCell.Data = da;
		}
	}
}
