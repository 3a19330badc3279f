/*
 * Passes each layer data entry and the two effect prefabs to its matching cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerLayerView : MonoBehaviour {

	[SerializeField]
	TowerCellLayer[]layerCells;
	[SerializeField]
	GameObject fxRes;
	[SerializeField]
	GameObject fxFireRes;

	List<TowerCellLayerVO> listVo;

	void Start () {
	
	}
	
	public void setData(List<TowerCellLayerVO> _listVo)
	{
		listVo = _listVo;
		updataUI();
	}

	void updataUI()
	{
		if (listVo == null)
			return;
		for(int i =0;i<listVo.Count;i++)
		{
			// Entry i goes to cell i, so layerCells needs at least listVo.Count elements.
			layerCells[i].setData(listVo[i],fxRes,fxFireRes);
		}
	}

}
