/*
 * Shows one award slot on the lucky-game board. The award cell is created once and refilled on
 * later updates. An award whose text contains pool also shows its second colon field and turns on
 * the effect. Clear only hides the cell.
 */
using UnityEngine;
using UnityEngine.UI;
public class LuckyGameAward : UIDataController<LuckyGameAwardVo> {
	[SerializeField]
	private RectTransform trans_cell;
	private CommonCell cell;
	[SerializeField]
	private Text txt_info;
	[SerializeField]
	private GameObject fx_eff;
	void Start () {
	
	}

	public override void UpdateUI () {
		base.UpdateUI ();
		trans_cell.gameObject.SetActive(true);
		if(cell==null){
			cell=CommonCell.Create(trans_cell,new CommonCellData(Data.awards));
		}else{
			cell.Data=new CommonCellData(Data.awards);
		}
		if(Data.awards.IndexOf("pool") !=-1){
			txt_info.gameObject.SetActive(true);
			// Takes the second field of the award string, for example 500 from pool:500.
			txt_info.text=data.awards.ToArray(':')[1];
			fx_eff.SetActive(true);
		}else{
				fx_eff.SetActive(false);
				txt_info.gameObject.SetActive(false);
		}
	}

	void Update () {
	
	}
	void OnDestroy () {
		if(cell!=null) cell.Clear();
	}
	public void Clear () {
		trans_cell.gameObject.SetActive(false);
	}
}
public class LuckyGameAwardVo{
	public string awards;
}
