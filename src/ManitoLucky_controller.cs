/*
 * Plays the first clip in music once when started.
 */
using UnityEngine;

public class ManitoLucky_controller : MonoBehaviour {
	[SerializeField]
	private AudioClip[] music;

	// Use this for initialization
	void Start () {
		Common.SoundManager.I.PlayKeySound2D (music [0]);
	}
}
