/*
 * Shows one pet entry in the bag stone list: name, level, team marker and star count. When no user
 * pet is given, the entry is a collection entry the player does not own yet, so the level is
 * blanked and the markers and stars are cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cell_BagStone : MonoBehaviour {

	[SerializeField]private GameObject img_new;
	[SerializeField]private GameObject img_out;
	[SerializeField]private LanguageLabel txt_call;

	[SerializeField]private LanguageLabel txt_name;
	[SerializeField]private Text txt_lv;
	[SerializeField]private Star5Comp2 stars;

	[SerializeField]private Image slide_red;
	[SerializeField]private Image slide_blue;
	[SerializeField]
	private GameObject iconParent;
	public Base_pet pet_Base;
	public User_pet pet_User;

	void Start () {
	}

	public void setData (Base_pet _pet_Base, User_pet _pet_User)
	{
		// Both values are stored before the refresh; the base pet must not be null, because its
		// name is always read.
		pet_Base = _pet_Base;
		pet_User = _pet_User;
		upDataUI ();
	}

	void upDataUI ()
	{
		
		//         名字
		txt_name.text = pet_Base.name;
        

		// The star count comes from the base_grow row whose grow matches the pet's grow; the team
		// marker shows when position is not 0.
		if (pet_User != null) { // 如果为空的话，代表是book里数据，小伙伴我还米有有
			//            设置等级
            
            txt_lv.text = pet_User.lv.ToString();
			//            是否在队伍里
			img_out.gameObject.SetActive (pet_User.position != 0);
			// 设置星星
			Base_grow bg = Singleton.Instance.DBH.SelectFirstDB<Base_grow> ("base_grow", "`grow`=" + pet_User.grow);
			stars.setNum (bg.star);
		} else {
			// img_new is only changed in this branch; for an owned pet it keeps whatever state it
			// already had.
			img_new.gameObject.SetActive(false);
			
			//            设置等级
			txt_lv.text = string.Empty;
			//            是否在队伍里
			img_out.gameObject.SetActive (false);
			// 设置星星
			stars.setNum (0);
		}

	}

	void OnDestroy ()
	{
	}
}
