/*
 * Parses one award entry string into a drawn reward for the draw animation and result views. The
 * part before '_' sets isPet for "p" or isPF for "pf", and those entries look up the user's pet by
 * id. Cell data built from the full entry supplies the quality that the result sort uses.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Linq;
using LitJson;

public class CardPlayVO_TW
{
	public int type;
	public string item;
	public bool isPet;
	public bool isPF;
	public CommonCellData cellData;
	public User_pet pet;
	public bool isNewPet;
	public bool isHeroPF;
	public int totalStone;
	public int grow;

	private CardPetVO vo;
	
	public CardPlayVO_TW (string _item)
	{
		item = _item.ToArray(':')[0];
		var items = _item.ToArray('_');
		if(items[0].Equals("p")){
			isPet = true;
			// For "p_12:0", items[1] is "12:0" and its part before ':' gives id 12; without a ':'
			// the whole remainder is parsed as the id.
			var tmps = items[1].ToArray(':');
			if(tmps.Length > 1)
				pet = DataPort.pet.GetUserPetPID(int.Parse(tmps[0]));
			else
				pet = DataPort.pet.GetUserPetPID(int.Parse(items[1]));
		}else if(items[0].Equals("pf")){
			isPF = true;
			var tmps = items[1].ToArray(':');
			if (tmps.Length > 1)
				pet = DataPort.pet.GetUserPetPID (int.Parse (tmps [0]));
			else
				pet = DataPort.pet.GetUserPetPID (int.Parse (items [1]));
		}
		cellData = new CommonCellData(_item, 0);
		if (isNewPet) {
			cellData.isHideStar = true;
			cellData.hideNum = true;
		}
	}

	public bool isHeroSort { get { return isPet || isPF; } }
	public int quality{ get { return cellData != null ? cellData.quality : 0; } }
	public CardPetVO cardPetVo{ get { return vo; } set { vo = value; } }
}
