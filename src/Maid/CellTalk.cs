/*
 * Shows a maid's talk bubble with a face icon, then hides itself after five seconds through a
 * coroutine. While it is already shown, setData only updates touchType.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Maid	{
	public class CellTalk : MonoBehaviour {

		[SerializeField]
		private Image 	img;
		[SerializeField]
		private Text 	txtTalk;

		private Base_maid vo;
		private string talk;
		private int touchType;
		// Use this for initialization
		void Start () {


		}

		void OnDisable(){
			StopCoroutine (delay ());
			gameObject.SetActive (false);
		}

		public void setData(Base_maid _vo, string _talk,int _touchType){
			touchType = _touchType;
			if (gameObject.activeSelf) {
				return;
			}
			gameObject.SetActive (true);
			vo = _vo;
			talk = _talk;
			updataUI ();
		}

		void updataUI(){
			string touch = string.Empty;

			// The icon name is the id plus "F" plus a suffix: type 0 adds _H, type 1 adds _E, and
			// any other type adds nothing. For example, id 12 with type 1 gives 12F_E.
			if ( touchType == 0) {
				touch = "_H";
			}
			else if (touchType == 1) {
				touch = "_E";
			}

			img.sprite = DataPort.func.IconHeadMaid(vo.id.ToString () + "F" + touch);
			img.SetNativeSize ();
			txtTalk.text = talk;

			StartCoroutine (delay ());
		}

		IEnumerator delay(){
			yield return new WaitForSeconds (5f);
			gameObject.SetActive (false);
		}

		void OnDestroy(){
			StopCoroutine (delay ());
		}
	}
}
