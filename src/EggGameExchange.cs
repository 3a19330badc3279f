/*
 * Shows one exchange entry: what is given and what is received, each as a key:amount string. The
 * given icon comes from its asset bundle. The received icon uses spr_img[0] when its key contains
 * gold, spr_img[1] when it contains spar, and the bundle otherwise. Both amounts are formatted
 * from the text after the first colon.
 */
using UnityEngine;
using UnityEngine.UI;
public class EggGameExchange : UIDataController<EggGameExchangeVo> {
	[SerializeField]
	private Text txt_orgin;
	[SerializeField]
	private Image img_orgin;
	[SerializeField]
	private Text txt_exchange;
	[SerializeField]
	private Image img_exchange;
	[SerializeField]
	private Sprite[] spr_img;
	public override void UpdateUI () {
		base.UpdateUI ();
		CommonCellData cData1=new CommonCellData( Data.orginData);
		img_orgin.sprite=LoadManager.GetBundleAsset<Sprite>(cData1.urlPicBundle,cData1.urlPic);
		var arrOrgin=Data.orginData.Split(':');
		var arrExchange=Data.exchangeData.Split(':');
		// These are substring checks, so any key containing gold or spar matches, and gold is
		// tested first.
		int goodsGlodIndex=arrExchange[0].IndexOf("gold");
		int goodsSparIndex=arrExchange[0].IndexOf("spar");
		if(goodsGlodIndex!=-1){
			img_exchange.sprite=spr_img[0];
		}else if(goodsSparIndex!=-1){
			img_exchange.sprite=spr_img[1];
		}else{
			CommonCellData cData=new CommonCellData(Data.exchangeData);
			img_exchange.sprite=LoadManager.GetBundleAsset<Sprite>(cData.urlPicBundle,cData.urlPic);
		}
		txt_orgin.text=Func.NumbStr2String(arrOrgin[1],-1);
		txt_exchange.text=Func.NumbStr2String(arrExchange[1],-1);
	}
}
public class EggGameExchangeVo{
	public string orginData;
	public string exchangeData;
}
