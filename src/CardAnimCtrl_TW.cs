/*
 * Drives the draw scene's animators and the stand lights that mark a hero's quality.
 * setStandLightHero either hides every light or, after a 0.2-second delay, moves one light along x
 * and shows only that one. playAgainHero sets every animator back to its opening state for another
 * round, and the two skip methods jump to the end states. Each of these entry points stops the
 * pending delayShowStandEff, so a light from an earlier call cannot switch on after a reset or
 * skip.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 抽卡动画控制
/// </summary>
public class CardAnimCtrl_TW : MonoBehaviour
{
	/// <summary>
	/// 个人动画状态
	/// </summary>
	public const string STATUS_GO_START = "HeroOutStart";

	public const string STATUS_GO_LEFT = "HeroOutLeft";
	public const string STATUS_GO_MIDDLE = "HeroOutMiddle";

	#region witch light on role stand mothine

	/// <summary>
	/// Indexed by quality minus one, and only one of them is visible at a time.
	/// </summary>
	[SerializeField] private GameObject[] lightStands;

	[SerializeField] private Animator heroGoAnim;
	#endregion

	/// <summary>
	/// 模型返回动画控制
	/// </summary>
	[SerializeField]
	private Animator CardReturnAnim;
	/// <summary>
	/// 摄像头动画控制器
	/// </summary>
	[SerializeField]
	private Animator CameraAnim;

	[SerializeField]
	private Animator BootAnim;
	/// <summary>
	/// 获得的道具
	/// </summary>
	[SerializeField]
	private Animator twoItemAnim;
	/// <summary>
	/// 获得的英雄
	/// </summary>
	[SerializeField]
	private Animator twoHeroAnim;
	[SerializeField]
	private ParticleSystem partticlesLight;
	private bool isMiddle;
	/// <summary>
	/// Zero-based index into lightStands, stored by setStandLightHero.
	/// </summary>
	private int quilty = 1;

	void Start ()
	{
		for (int i = 0; i < lightStands.Length; i++)
		{
			lightStands [i].gameObject.SetActive (false);
		}
	}


	public void setStandLightHero(bool isShow, bool _isMiddle = false, int _quilty = 1)
	{
		isMiddle = _isMiddle;
		// _quilty is 1-based and must lie between 1 and lightStands.Length, so a value of 3
		// selects lightStands[2].
		quilty = _quilty - 1;

		if (isShow)
		{
			// Stopping by name first restarts the delay, so repeated calls leave a single pending
			// coroutine.
			StopCoroutine ("delayShowStandEff");
			StartCoroutine ("delayShowStandEff");
		}
		else
		{
			for (int i = 0; i < lightStands.Length; i++)
			{
				lightStands [i].gameObject.SetActive (false);
			}
		}
	}

	IEnumerator delayShowStandEff()
	{
		yield return new WaitForSeconds (0.2f);
		Vector3 vect3 = lightStands[quilty].transform.localPosition;
		// Only x changes, to -0.47 when isMiddle and -1.6 otherwise; y and z are kept.
		lightStands [quilty].transform.localPosition = new Vector3 (isMiddle?-0.47f:-1.6f, vect3.y, vect3.z);
		for (int i = 0; i < lightStands.Length; i++)
		{
			lightStands [i].gameObject.SetActive (quilty == i);
		}
	}

	public void setStandAnimHero(string _status)
	{
		heroGoAnim.PlayInFixedTime (_status);
	}

	public void playAgainHero()
	{
		StopCoroutine ("delayShowStandEff");
		BootAnim.PlayInFixedTime ("Boat_camera");
		CameraAnim.PlayInFixedTime("Cameras_Card");//再来一次
		CardReturnAnim.gameObject.SetActive (true);
		CardReturnAnim.PlayInFixedTime ("Card_Ani");
		heroGoAnim.PlayInFixedTime ("HeroOut");
		// Deactivating and then reactivating the particle object runs its enable again, so the
		// effect starts over.
		partticlesLight.gameObject.SetActive(false);
		partticlesLight.gameObject.SetActive(true);
		twoItemAnim.PlayInFixedTime ("Gain_Ani_Tai");
		twoHeroAnim.PlayInFixedTime ("Card_Ani");
	}

	public void playCardAnimHero()
	{
		CardReturnAnim.PlayInFixedTime ("Card_Ani_Role");
	}

	public void skipAnimOneHero()
	{
		StopCoroutine ("delayShowStandEff");
		partticlesLight.gameObject.SetActive(false);
		BootAnim.PlayInFixedTime ("Boat_Idle");
		playCardAnimHero ();
		CameraAnim.PlayInFixedTime ("Cameras_Card_End");
		twoItemAnim.PlayInFixedTime ("Gain_Ani_Open");
		twoHeroAnim.PlayInFixedTime ("Card_Ani_Role");
		CardReturnAnim.gameObject.SetActive (false);
	}

	public void skipAnimTenHero()
	{
		StopCoroutine ("delayShowStandEff");
		partticlesLight.gameObject.SetActive(false);
		BootAnim.PlayInFixedTime ("Boat_Idle");
		CameraAnim.PlayInFixedTime ("Cameras_Card_End");
		CardReturnAnim.gameObject.SetActive (false);
	}
}
