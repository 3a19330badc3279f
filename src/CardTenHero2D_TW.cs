/*
 * Builds the grid of drawn rewards. setData copies and sorts the list, destroys cells from any
 * earlier call, resets the quality effect slots, and clones one cell per reward from a hidden
 * template. For pet rewards it also lights the effect slot at the same index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.EventSystems;

public class CardTenHero2D_TW : MonoBehaviour
{
	[SerializeField] Transform cellParent;
	[SerializeField] GameObject prefabCell;
    [SerializeField] CardQualityTenCTRL_TW effCTRL;


	List<CardPlayVO_TW> dataList;

	List<CardTenAwardCell_TW> cellList;
	
	void Awake ()
	{
		
		// The template stays hidden, so only the clones made in setData appear.
		prefabCell.gameObject.SetActive(false);
		
	}

	void Start ()
	{
		
	}

	public void setData (List<CardPlayVO_TW> _list)
	{
		dataList = new List<CardPlayVO_TW> ();
		dataList.AddRange (_list);
		dataList.Sort(sort);
		
		if (cellList != null) {
			for (int i = 0; i < cellList.Count; i++) {
				Destroy (cellList [i].gameObject);
			}
			cellList.Clear ();
		}
		
		cellList = new List<CardTenAwardCell_TW> ();
        effCTRL.hildAll();
		
		for (int i = 0; i < dataList.Count; i++) {
			GameObject go = Instantiate (prefabCell);
			go.transform.SetParent (cellParent, false);
			go.gameObject.SetActive (true);
			CardTenAwardCell_TW view = go.GetComponent <CardTenAwardCell_TW> ();
			view.setData (dataList [i]);
			cellList.Add (view);
            if (dataList[i].isPet) effCTRL.setData(i, dataList[i].cellData.quality);
		}
	}

	/// <summary>
	/// Orders heroes (pet or pf) before other rewards, and each group by quality descending; at
	/// equal quality, pets come before pf. For example, a pf of quality 5, a pet of quality 5 and
	/// an item of quality 6 sort as pet, pf, item. Ties return 0, and List.Sort is unstable, so
	/// tied entries can swap.
	/// </summary>
	int sort (CardPlayVO_TW a, CardPlayVO_TW b)
	{
		if (a.isHeroSort && !b.isHeroSort)
			return -1;
		else if (!a.isHeroSort && b.isHeroSort)
			return 1;
		else if (a.isHeroSort && b.isHeroSort) {
			if (a.quality > b.quality)
				return -1;
			else if (a.quality < b.quality)
				return 1;
			else if (a.quality == b.quality) {
				if (a.isPet && b.isPF)
					return -1;
				else if (a.isPF && b.isPet)
					return 1;
			}
		} else if (!a.isHeroSort && !b.isHeroSort) {
			if (a.quality > b.quality)
				return -1;
			else if (a.quality < b.quality)
				return 1;
		}
		return 0;
	}

	void OnDestroy ()
	{

	}
}
