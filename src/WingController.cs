/*
 * Registers itself as DressController.Instance and loads, once, the open part-2 dress rows for
 * career 0 or the role's career.
 */
using UnityEngine;

public class WingController : DressController
{
	public override void GetData()
	{
		DressController.Instance = this;
		if (dataList == null)
		{
			int curCareer = role.BasePet.career;
			dataList = Singleton.Instance.DBH.SelectDB<Base_dress>("base_dress",
				"`career`=0 OR `career`=" + curCareer,
				string.Empty);
			dataList = dataList.FindAll((Base_dress d) => { return d.part == 2 && d.isOpen == 1; });
		}
	}
}
