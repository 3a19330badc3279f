/*
 * Shows a quality badge: a negative level hides the image, and level n shows sprites[n-1].
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivCellTurnDiscQuality : MonoBehaviour {
		[SerializeField]
		private Sprite[] sprites;
		[SerializeField]
		private Image img;

		void Start () {
	
		}

		/// <summary>
		/// A level of 5 picks sprites[4]. Level 0, or a level above the array length, leaves the
		/// image visible with its previous sprite.
		/// </summary>
		public void setQuality(int quality){
				img.gameObject.SetActive (quality >= 0);
				if (quality < 0)
						return;
				for (int i = 0; i < sprites.Length; i++) {
						if (quality-1 == i) {
								img.sprite = sprites [i];
								return;
						}
				}
		}
}
