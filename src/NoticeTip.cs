/*
 * Shows a popup from the "prefab/NoticeTip" resource with localized labels and the given message.
 * Closing the popup destroys it and runs the callback passed to showTip.
 */
using UnityEngine;
using LitJson;
using System;
using UnityEngine.UI;

public class NoticeTip : MonoBehaviour {
	
	/// <summary>
	/// This field is static, so opening another tip replaces the callback of one that is still
	/// open.
	/// </summary>
	static Action func;
	
	// Use this for initialization
    // 公告提示字符串
    [SerializeField]
    private Text infoText;
    public GameObject titleTxt, btnTxt, contentTxt;
	
	void Start () {
        titleTxt.GetComponent<Text>().text = LanguageKit.GetLabel("NoticeTip.1");
        btnTxt.GetComponent<Text>().text = LanguageKit.GetLabel("NoticeTip.2");
        contentTxt.GetComponent<Text>().text = LanguageKit.GetLabel("NoticeTip.3");
	}
	
	//===============
	public static void showTip(string info,GameObject _parent,Action _func=null)
	{
		func=_func;
		GameObject o;
		var p = Resources.Load<GameObject>( "prefab/" + "NoticeTip");
		o = GameObject.Instantiate(p);
		o.transform.SetParent(_parent.transform,false);
		o.gameObject.GetComponent<NoticeTip>().setInfo (info);
	}
	public void setInfo(string str){
		infoText.text=str;
	}
	/// <summary>
	/// click the close
	/// </summary>
	public void onClickClose(){
		Destroy(this.gameObject);
		// The click sound plays only when a callback was set; the callback is then cleared, so it
		// runs once.
		if(func!=null){
			func();
			if(SoundManage.single){
				SoundManage.single.PlaySoundEF (SoundManage.NAME_EF_CLICK);
			}
		}
		func=null;
	}
	
}
