/*
 * Forwards quality effects to a fixed array of slot controllers: hildAll resets every slot to -1,
 * and setData drives the slot at one index.
 */
using UnityEngine;

public class CardQualityTenCTRL_TW : MonoBehaviour
{
	[SerializeField] CardSetQualityCont_TW[] cells;

	void Start()
	{
	}

	public void hildAll ()
	{
		for (int i = 0; i < cells.Length; i++) {
			cells [i].setData();
		}
	}

	public void setData (int _index, int _quality)
	{
		cells [_index].setData (_quality);
	}
}
