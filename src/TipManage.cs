/*
 * Shows up to ten prize tips from one comma-separated string. CallAfterEntstate reads that string
 * from UIViewPipeline under "TipUp" and passes it to SetData. SetData spawns one Tip per entry,
 * stacked 61 units apart. Each Tip destroys itself through onTipTweenComplete when its tween ends.
 */
using UnityEngine;
using System.Collections;using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class TipManage : MonoBehaviour
{
	[SerializeField]
	private Tip pref = null;
	[SerializeField]
	private GameObject cellParent = null;

	private int i;
	private RectTransform rt;
	private string _awards;
	private List<Tip> listObj = null;
	private int num = 10;

	public static TipManage Instance;

	private void Awake(){
		Instance = this;
	}

	void Start () {
	}

	public void CallAfterEntstate(){
		string str=UIViewPipeline.Get("TipUp",false) as string;

		SetData(str);
	}

	void onTipTweenComplete(Tip instance){
		if(instance.gameObject){
			Destroy(instance.gameObject);
		}
	}

	public void SetData(string value){
		// Moves this panel to the last sibling slot so the new tips draw above its siblings.
		this.transform.SetSiblingIndex(this.transform.parent.childCount - 1);
		MasterAudio.PlaySound("GetPrizeTip");

		// Empty entries are dropped, so "a,,b" yields two tips.
		string[] words = value.Split(new char[]{','},System.StringSplitOptions.RemoveEmptyEntries);
		_awards = string.Empty;
		List<string> list = new List<string>();
		for(var i=0;i<words.Length;i++)
		{
			// Caps output at num; for example, 12 entries show only the first 10.
			if(i>=num){
				break;
			}
			// For example, i=2 starts at y=342 and is then told to move up by 122.
			Tip instance=(Tip)Instantiate(pref,new Vector3(0,220+i*61,0) ,Quaternion.identity);
			instance.onTweenComplete = onTipTweenComplete;
			instance.transform.SetParent(transform, false);
			instance.setData(words[i]);
			instance.moveup(i*61);
		}
		Debug.Log(words);
	}

	void OnDestroy(){
		Instance = null;
	}
}
