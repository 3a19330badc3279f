/*
 * Creates its effect child from the res prefab on the first quality other than -1 and forwards
 * every later value, including -1, to it; a -1 before any child exists does nothing.
 */
using UnityEngine;

public class CardSetQualityCont_TW : MonoBehaviour
{
	[SerializeField] GameObject res;
	
	CardSetQualityTW quality;
	
	void Start ()
	{
	
	}

	public void setData (int _quality = -1)
	{
		if (_quality != -1 && quality == null) {
			GameObject go = Instantiate (res);
			go.transform.SetParent (this.transform, false);
			quality = go.GetComponent <CardSetQualityTW> ();
		}	
		if (quality) {
			quality.setData (_quality);
		}
	}
}
