/*
 * Setting cid to a positive id that has a base_copy row stores it and copies the row's part and
 * type into id_chapter and partType; any other value leaves all three unchanged.
 */
using UnityEngine;
public class OrderCopyVo
{
    private int _cid = 0;
	public int id_chapter = -1;
	public int partType = 1;

	public OrderCopyVo()
	{
	}

	public int cid
	{
		get
		{
			return _cid;
		}
		set
		{
			if (value > 0)
			{
				Base_copy bc = Singleton.Instance.DBH.SelectFirstDB<Base_copy>("base_copy", "id=" + value, string.Empty);
				if (bc != null)
				{
                    _cid = value;
                    id_chapter = bc.part;
					partType = bc.type;
				}
			}
		}
	}

}
