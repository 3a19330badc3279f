/*
 * Fills a two-slot panel showing a left and a right draw result. setData creates each CommonCell
 * once and writes each name in its quality colour. For pet or pf results it also shows a progress
 * slide with the stone amount before and after the draw. setSlide chooses between the new-pet
 * display and the ratio displays, taking the needed amount from the base pet or, through getGrow,
 * from the next grow row's materials. The quality effects follow the panel's enable state, and the
 * cells are cleared on destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardOneHero2D_TW : MonoBehaviour
{
	[SerializeField]
	private Transform itemContL;

	[SerializeField]
	private Transform itemContR;

	[SerializeField]
	private StoneSlide slideL;

	[SerializeField]
	private StoneSlide slideR;

	[SerializeField]
	private Text txtNameL;

	[SerializeField]
	private Text txtNameR;

	[SerializeField]
	private CardSetQualityCont_TW effL;

	[SerializeField]
	private CardSetQualityCont_TW effR;

	private CommonCell cellL;

	private CommonCell cellR;

	private void Start()
	{
	}

	private void OnDisable()
	{
		effL.gameObject.SetActive(false);
		effR.gameObject.SetActive(false);
	}

	private void OnEnable()
	{
		effL.gameObject.SetActive(true);
		effR.gameObject.SetActive(true);
	}

	public void setData(CardPlayVO_TW voL, CardPlayVO_TW voR, List<CardPlayVO_TW> _itemVOs)
	{
		if (cellL == null)
		{
			cellL = CommonCell.Create(itemContL);
			cellL.onPointerDown = delegate(CommonCell p)
			{
			};
		}
		if (cellR == null)
		{
			cellR = CommonCell.Create(itemContR);
			cellR.onPointerDown = delegate(CommonCell p)
			{
			};
		}
		// Both effects are reset with -1 first, so a reused panel does not keep the previous
		// result's quality effect when a side is not a pet.
		effL.setData(-1);
		effR.setData(-1);
		if (voL.isPet)
		{
			voL.cellData.isHideStar = true;
			voL.cellData.hideNum = true;
			effL.setData(voL.cellData.quality);
		}
		if (voR.isPet)
		{
			voR.cellData.isHideStar = true;
			voR.cellData.hideNum = true;
			effR.setData(voR.cellData.quality);
		}
		cellL.setStar(false);
		cellR.setStar(false);
		cellL.Data = voL.cellData;
		cellR.Data = voR.cellData;
		// The cell's quality is used as an index into BaseIDSet.COLOR, so it must fall inside that
		// table.
		txtNameL.text = "<color=#" + BaseIDSet.COLOR[cellL.Data.quality] + ">" + voL.cellData.name + "</color>";
		txtNameR.text = "<color=#" + BaseIDSet.COLOR[cellR.Data.quality] + ">" + voR.cellData.name + "</color>";
		if (voL.isPet || voL.isPF)
		{
			slideL.gameObject.SetActive(true);
			setSlide(slideL, voL, _itemVOs);
		}
		else
		{
			slideL.gameObject.SetActive(false);
		}
		if (voR.isPet || voR.isPF)
		{
			slideR.gameObject.SetActive(true);
			setSlide(slideR, voR, _itemVOs);
		}
		else
		{
			slideR.gameObject.SetActive(false);
		}
	}

	private void setSlide(StoneSlide _slide, CardPlayVO_TW _vo, List<CardPlayVO_TW> _list)
	{
		if (_vo.isPet && _vo.isNewPet)
		{
			_slide.setDataNew();
		}
		else if (_vo.isPet || _vo.isPF)
		{
			// need comes from the base pet for non-pet entries that are not hero pf, and from
			// getGrow otherwise. changeNum is the pet's base card value, or the cell's num for pf
			// entries. Example: totalStone 30, changeNum 10 and need 40 give a = 0.5 before the
			// gain and b = 0.75 after it.
			int need = 0;
			int changeNum = 0;
			if (!_vo.isPet && !_vo.isHeroPF)
			{
				need = _vo.pet.BasePet.need;
			}
			else
			{
				need = System.Convert.ToInt32(getGrow(_vo.pet));
			}
			float a = 0f;
			changeNum = ((!_vo.isPF) ? _vo.pet.BasePet.card : _vo.cellData.num);
			a = (float)(_vo.totalStone - changeNum) / (float)need;
			float b = (float)_vo.totalStone / (float)need;
			bool isHeroPF = _vo.isHeroPF;
			if (_vo.isPet && !_vo.isNewPet)
			{
				_slide.setDataHasPet(b, a, changeNum, _vo.totalStone, need);
			}
			else
			{
				_slide.setDataPF(isHeroPF, b, a, changeNum, _vo.totalStone, need);
			}
		}
		else
		{
			_slide.setDataNew();
		}
	}

	/// <summary>
	/// Reads the grow row for grow+1 and returns the second ':'-separated part of the last material
	/// entry that contains "pf" but not "gold". It returns "1" when there is no such row or entry;
	/// for example, "gold:500,pf:20" yields "20".
	/// </summary>
	private string getGrow(User_pet data)
	{
		string result = "1";
		User_pet user_pet = data.Copy();
		Base_grow base_grow = Singleton.Instance.DBH.SelectFirstDB<Base_grow>("base_grow", "`grow`=" + (data.grow + 1));
		if (base_grow != null)
		{
			user_pet.grow++;
			string[] array = base_grow.material.ToArray(',');
			foreach (string text in array)
			{
				if (!text.Contains("gold") && text.Contains("pf"))
				{
					result = text.ToArray(':')[1];
				}
			}
		}
		return result;
	}

	private void OnDestroy()
	{
		// The bool cast is Unity's destroyed-object test, so a cell that is already destroyed is
		// skipped.
		if ((bool)cellL)
		{
			cellL.Clear();
		}
		if ((bool)cellR)
		{
			cellR.Clear();
		}
	}
}
