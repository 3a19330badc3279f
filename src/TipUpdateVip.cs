/*
 * On start, shows the player's current VIP level and the info text of that level's base_vip_power
 * row. Every button destroys the tip.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipUpdateVip : MonoBehaviour {

    [SerializeField]
    private Text vipLvText;
    [SerializeField]
    private Text vipInfoText;
    [SerializeField]
    private GameObject content;

    [HideInInspector]
    public int lastVipLv;

	void Start () {
       Base_vip_power temp = Singleton.Instance.DBH.SelectFirstDB<Base_vip_power>("base_vip_power", "lv=" + DataPort.user.data.vip);
       vipLvText.text = Language.Get(41003, DataPort.user.data.vip.ToString());
       // Each entry that info.ToArray('\n') returns is appended with a trailing newline, so the
       // text ends in a newline.
       string[] list= temp.info.ToArray('\n');
       string str = "";
       for (int i = 0; i < list.Length; i++) {
           str+= list [i] + "\n";
       }
       vipInfoText.text = str;
	}

	void Update () {
	
	}

    public static void Show(int lastVipLv)
    {
    }

    public void ClickReturnButton()
    {
        Destroy(this.gameObject);
    }

	/// <summary>
	/// Like the daily button, this only closes the tip.
	/// </summary>
	public void ClickVipButton()
	{
		ClickReturnButton ();
	}
	
	public void ClickVipDailyButton()
	{
		ClickReturnButton ();
	}
}
