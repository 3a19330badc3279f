/*
 * Drives the cover screen: Start hides the scene cover, and LogoPlayComplete hides the logo plane,
 * starts the playlist, enables the scene animators and then notifies the cover.
 */
using UnityEngine;
using Common;

public class CoverAnimation : MonoBehaviour
{
	[SerializeField] Animator[] sceneAnimators;
	[SerializeField] GameObject sceneCover;
	[SerializeField] GameObject planeP;
	[SerializeField] Cover cover;
	[SerializeField] AudioClip audioClip;

	/// <summary>
	/// Static, so every instance shares it; Start resets it to false and ConnectWorld sets it true.
	/// </summary>
	public static bool isConnectWorld = false;
	// Use this for initialization
	void Start()
	{
		sceneCover.SetActive(false);
		isConnectWorld = false;

	}
	
	public void PlayLogoSound()
	{
	}
	
	public void LogoPlayComplete()
	{
		planeP.SetActive(false);
		SoundManager.I.StartPlaylist("PlaylistController", audioClip);
		foreach (Animator animator in sceneAnimators)
		{
			// Empty slots in the serialized array are skipped.
			if(animator != null)
				animator.enabled = true;
		}
		cover.LogoPlayComplete();
	}
	
	public void PlayRpg()
	{
		sceneCover.SetActive(true);
	}

	public void ConnectWorld()
	{
		isConnectWorld = true;
	}
}
