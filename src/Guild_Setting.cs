/*
 * Shows and edits the guild's join settings: auto approval, minimum fight and minimum level. Start
 * snapshots the current values into the old fields and the controls. Closing compares the controls
 * with those snapshots. Changed fields are sent to Guild.changeClaim and the panel is destroyed
 * once the server replies, or at once when nothing changed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using LitJson;

//***公会设置显示的界面***
public class Guild_Setting : MonoBehaviour
{
    [SerializeField] Toggle tickAutio; //开关
    [SerializeField] Toggle tickHand;  //开关
    [SerializeField] InputField txtPower; //输入框战力
    [SerializeField] InputField txtLv;    //输入框等级 

	bool oldAuto;
	int oldPower;
	int oldLV;

    void Awake()
    {

    }

    void Start()
    {
        oldAuto = DataPort.guild.userGuild.auto;
		oldPower = DataPort.guild.userGuild.fightclaim;
		oldLV = DataPort.guild.userGuild.lvclaim;

		tickAutio.isOn = oldAuto;
		txtPower.text = oldPower.ToString();
		txtLv.text = oldLV.ToString();
    }

    //战力改变
    public void onChangeTextPower()
    {
        string stringTemp = txtPower.text;
        // Strips every minus sign so the field cannot hold a negative value, e.g. "-50" becomes
        // "50".
        Regex delNumberReg = new Regex("-");
        txtPower.text = delNumberReg.Replace(stringTemp, "");
    }

    //等级改变
    public void onChangeTextLv()
    {
        string stringTemp = txtLv.text;
        Regex delNumberReg = new Regex("-");
        txtLv.text = delNumberReg.Replace(stringTemp, "");
    }

    //点击关闭按钮
    public void OnClickClose() {
        // Texts are compared with the snapshots as strings, so "050" against a stored 50 counts as
        // a change.
        if (!txtLv.text.Equals(oldLV.ToString()) || !txtPower.text.Equals(oldPower.ToString()) || tickAutio.isOn != oldAuto)
        {
            ToJava();
        }else{
			Destroy(gameObject);
		}

    }
	public void ToJava(){
		JsonData json = new JsonData ();
		json ["gid"] = DataPort.guild.userGuild.id;

		// Changed level and fight are sent as text, and auto as 1 or 0.
		if(!txtLv.text.Equals(oldLV.ToString())){
			json ["lv"] = txtLv.text;
		}
		if(!txtPower.text.Equals(oldPower.ToString())){
			json ["fight"] = txtPower.text;

		}
		if(tickAutio.isOn != oldAuto){
			json ["auto"] = (tickAutio.isOn == true?1:0);
		}

        SocketController.api("Guild.changeClaim", json, delegate(JsonData _p)
        {
            Destroy(gameObject);
        });

	}


 	public static void Show(Transform _parent){
        string viewName = "GuildSetting";
        GameObject g_res = LoadManager.GetBundleAsset<GameObject>("town/ui", viewName);
        // Uses the prefab if its bundle is already loaded; otherwise it loads the bundle and
        // instantiates in the callback, doing nothing if the prefab is still missing. SetParent
        // with false keeps the prefab's local layout.
        if (g_res)
        {
            GameObject _view = Instantiate(g_res);
            _view.transform.SetParent(_parent, false);
        }else{
            AppLoad.LoadAsset("town/ui", viewName, delegate
            {
                g_res = LoadManager.GetBundleAsset<GameObject>("town/ui", viewName);
                if (g_res != null)
                {
                    GameObject _view = Instantiate(g_res);
                    _view.transform.SetParent(_parent, false);
                }
            });
        }
    }

    private void OnDestroy()
    {

    }
}
