/*
 * Activates the assigned cover object when OnComplete is called.
 */
using UnityEngine;

public class CoverSceneAnimation : MonoBehaviour
{
	[SerializeField] GameObject cover;
	
	public void OnComplete()
	{
		cover.SetActive(true);
	}
}
