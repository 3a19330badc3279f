/*
 * Holds inspector references for one tech entry's icon, name, info, progress slider, progress text
 * and button label; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildTechCell : MonoBehaviour {
	
	[SerializeField]
	private Image icon;
	
	[SerializeField]
	private Text txt_name;
	[SerializeField]
	private Text txt_info;
	[SerializeField]
	private UISliderController slider;
	[SerializeField]
	private Text txt_prog;
	[SerializeField]
	private Text txt_buttonInfo;	
	
	void Start () {
	
	}
	
	
	void Update () {
	
	}
}
