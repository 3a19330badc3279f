/*
 * Shows up to four stat bonuses of a copy bonus row in icon slots. Positive stats fill slots from
 * 0 in the order hp, pDef, attack, mDef, and each keeps its own sprite index. So a row with only
 * attack and mDef uses slots 0 and 1 with sprites 2 and 3.
 */
using UnityEngine.UI;
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;
using LitJson;

public class MonsterPropIconCell : MonoBehaviour {

	[SerializeField]
	private GameObject[] objArr;
	[SerializeField]
	private Sprite[] spriteArr;
	[SerializeField]
	private Image[] iconArr;
	[SerializeField]
	private Text[] txtArr;

	void Start () {	
	}
	public void setData(Base_monster_copy_pro baseData){
		if (baseData == null) {
			for (int i = 0; i < objArr.Length; i++) {
				objArr [i].gameObject.SetActive (false);
			}
			return;
		}
		int iloop = -1;
		int iKong = -1;
		Property pro = baseData.GetProperty;
		if (pro.hp > 0) {
			iloop = 0;
			iKong ++;
			setIcon(iKong,iloop,pro.hp);
		}
		if(pro.pDef > 0 ){
			iloop = 1;
			iKong ++;
			setIcon(iKong,iloop,pro.pDef);
		}
		if(pro.attack > 0){
			iloop = 2;
			iKong ++;
			setIcon(iKong,iloop,pro.attack);
		}
		if(pro.mDef > 0 ){
			iloop = 3;
			iKong ++;
			setIcon(iKong,iloop,pro.mDef);
		}
	}

	void setIcon(int index,int iconIndex,float value){
		objArr[index].gameObject.SetActive (true);
		iconArr [index].sprite = spriteArr [iconIndex];
		// The value is a fraction shown as a truncated percent: 0.155 shows +15%.
		txtArr [index].text = "+" + (int)(value * 100) + "%";
	}
}
