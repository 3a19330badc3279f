using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宠物 神灵
/// </summary>
public class HeroPetGod : MonoBehaviour {

	void Start () {
		
	}
	

	void Update () {
		
	}
}
