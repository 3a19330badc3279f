/*
 * Plays the VipUp sound on start. Each UI update shows text built by Func.VipInfo from the
 * player's current level row and the view's data.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipLvUpSucceed : UIViewController<Base_vip> {

    [SerializeField]
    Text txtContent;
    Base_vip baseVipNew;
    
	private void Start () {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("VipUp");
	}
	
	public override void UpdateUI(){
		base.UpdateUI ();
        baseVipNew = DataPort.vip.SelectFirstBase(DataPort.vip.VipLv());
        txtContent.text = Func.VipInfo(baseVipNew, data);
	}
}
