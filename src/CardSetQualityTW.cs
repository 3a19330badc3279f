/*
 * Hides every particle object, then shows the one for the current quality: quality n activates
 * paticles[n-1], and -1 leaves all of them hidden.
 */
using UnityEngine;

public class CardSetQualityTW : MonoBehaviour
{
	[SerializeField] GameObject[] paticles;
	int quality = -1;
	
	void Awake ()
	{
	}

	void Start ()
	{
	}
	
	public void setData (int _quality = -1)
	{
		quality = _quality;
		updataUI ();
	}
	
	void updataUI ()
	{
		for (int i = 0; i < paticles.Length; i++) {
			paticles [i].gameObject.SetActive (false);
		}
		if (quality == -1)
			return;
		
		paticles [quality - 1].gameObject.SetActive (true);
	}		
}
