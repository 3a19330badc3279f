/*
 * Shows the explanation text of base_explain row eid 5, loaded on Start unless already set.
 */
using UnityEngine;
using UnityEngine.UI;

public class GulfTreasureTip : MonoBehaviour {
	[SerializeField]
	private Text gulfTxt;

	private Base_explain baseExplain;
	// Use this for initialization
	void Start () {
		if(baseExplain == null){
			baseExplain = Singleton.Instance.DBH.SelectFirstDB<Base_explain>("base_explain","eid = 5",string.Empty);
		}
		UpdateUI();
	}

	private void UpdateUI(){
		gulfTxt.text = baseExplain.content;
	}
}
