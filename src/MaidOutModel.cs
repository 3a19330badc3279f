/*
 * Shows another player's maid with a name label, a status badge and an idle model, and handles
 * clicks on it. setData reparents and activates the object, then updataUI sets the badges and
 * requests a model. complete replaces any previous model under contSpine on layer 5 and starts
 * idle play after a random delay, which OnEnable also does.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Maid;
using CustomLitJson;


public class MaidOutModel: MonoBehaviour {

	[SerializeField]
	private GameObject		contSpine;

	[SerializeField]
	private GameObject		fight;
	[SerializeField]
	private GameObject		box;
	[SerializeField]
	private Text			txt_name;

	User_maid		vo;
	private MaidModelLoad	module;

	private string 			uname;

	// Use this for initialization
	void Start () {
	}

	public void setData(User_maid _vo,Transform parent, string _name){
		uname  = _name;
		vo = _vo;

		this.gameObject.SetActive (true);

		transform.SetParent (parent, false);

		updataUI ();
	}

	void updataUI(){
		if (vo == null) {
			return;
		}

		// Status 0 shows the box, 1 shows the fight badge and 2 shows neither; any other value
		// leaves both as they were.
		if (vo.status == 0) {
			box.gameObject.SetActive (true);
			fight.gameObject.SetActive (false);
		} else if (vo.status == 1) {
			box.gameObject.SetActive (false);
			fight.gameObject.SetActive (true);
		} else if (vo.status == 2) {
			box.gameObject.SetActive (false);
			fight.gameObject.SetActive (false);
		}

		txt_name.text = uname;

		loadModel ();
	}

	void loadModel(){

		MaidModelLoad.CreateModel (vo.baseData, complete);
	}

	void OnEnable ()
	{
		dplayModel ();

	}

	void complete(MaidModelLoad obj){
		if (module != null) {
			Destroy (module.gameObject);
		}
		module = obj;
		module.transform.SetParent (contSpine.transform, false);
		module.gameObject.SetLayerRecursively (5);

		dplayModel ();
	}

	void dplayModel(){
		if (module == null) {
			return;
		}

		System.Random ro = new System.Random ();

		// A roll of 0–19 gives a delay of 0 to 1.9 seconds; for example, 13 gives 1.3.
		int idleAction = ro.Next (0, 20);

		Invoke ("delayPlay", idleAction / 10f);
	}

	void delayPlay(){
		CancelInvoke ("delayPlay");

		if (module != null) {
			module.playIdle_1And2 ();
		}
	}

	public void onClickModule(){
		// Clicks are refused for status 2 or 1, or when the VIP headoff allowance is exactly used
		// up.
		if (vo.status == 2) {
			DataPort.tip.ViewSys (Language.Get (31044));
			return;
		}

		if (vo.status == 1) {
			DataPort.tip.ViewSys (Language.Get (31045));
			return;
		}

		Base_vip vipBase = DataPort.vip.SelectFirstBase (DataPort.user.data.vip);

		if (vipBase.headoff - DataPort.user.data.headoffNum == 0) {
			DataPort.tip.ViewSys (Language.Get (31017));
			return;
		}

		MaidTipManage.instance.ShowKill (vo.uid);
	}

	void OnDestroy(){
		CancelInvoke ("delayPlay");
	}
}
