/*
 * A scene chest bound to a User_chest_common. Assigning it enables the nav agent and shows the
 * model matching cid 1 to 4. It hides the chest at status 2 and shows the fighting marker at
 * status 1.
 */
using NavMeshExtension;
using UnityEngine;

public class GulfTreasureChest : MonoBehaviour {
	public Transform openPos;
	public Transform openPosLeft;
	public NavMeshAgent navMeshAgent;
	public GameObject[] chests;
	public GameObject fighting;
	private User_chest_common _userChestCommon;
	public User_chest_common UserChestCommon {
		get {
			return _userChestCommon;
		}
		set {
			navMeshAgent.enabled = true;
			_userChestCommon = value;
			UpdateUI ();
		}
	}

	private void UpdateUI(){
		for (int i = 1, j = 5; i < j; i++) {
			chests[i-1].SetActive(i == _userChestCommon.cid);
		}
		gameObject.SetActive (_userChestCommon.status != 2);
		fighting.SetActive (_userChestCommon.status == 1);
	}
}
