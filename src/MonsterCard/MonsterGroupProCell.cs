/*
 * Renders one group bonus block. A type 1 block fills only the title text. Any other type fills
 * the left and right columns and resizes its RectTransform height to the block's computed height.
 */
using UnityEngine.UI;
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;
using LitJson;
namespace MonsterCard{
	public class MonsterGroupProCell : MonoBehaviour {

		[SerializeField]
		Text txt_title;//标题
		[SerializeField]
		Text txt_Left ;//左侧文本
		[SerializeField]
		Text txt_Right ;//右侧文本
		private RectTransform rect;
		void Awake(){
		}
		void Start () {
		}
		public void setData(MonsterGroupProtView_VO vo){
			if (vo.typeOf == 1) {
				txt_title.text = vo.infoStr;
			} else {
				txt_Left.text = vo.StrLeft;
				txt_Right.text = vo.StrRight;
				// The RectTransform is looked up once and then reused.
				if (rect == null) {
					rect = gameObject.GetComponent<RectTransform> ();
				}
				rect.sizeDelta = new Vector2 (rect.rect.width, (float)vo.height);
			}
		}
	}
}
