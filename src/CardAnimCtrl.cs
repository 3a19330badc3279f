/*
 * Drives the draw-screen animators and a row of lit stands. Callers pick a stand and its position,
 * then play, replay or skip the boat, camera, card, equipment and box animations by state name.
 * Showing a stand is delayed through a coroutine that reads isMiddle and quilty. Replays and hero
 * skips stop that coroutine first so that a stale stand does not light up.
 */
using UnityEngine;
using System.Collections;

public class CardAnimCtrl : MonoBehaviour 
{
    /// <summary>
    /// Public state names for setStandAnimHero, which passes them straight to the hero stand
    /// animator.
    /// </summary>
    public const string STATUS_GO_START = "HeroOutStart";
    public const string STATUS_GO_LEFT = "HeroOutLeft";
    public const string STATUS_GO_MIDDLE = "HeroOutMiddle";

    [SerializeField]
    private GameObject[] lightStands;

    [SerializeField]
    private Animator heroGoAnim;
    [SerializeField]
    private Animator CardReturnAnim;
    [SerializeField]
    private Animator CameraAnim;

    [SerializeField]
    private Animator BootAnim;
    [SerializeField]
    private ParticleSystem partticlesLight;

    [SerializeField]
    private Animator EquipAnim;

    [SerializeField]
    private Animator BoxAnim;

    private bool isMiddle = false;
    private int quilty = 1;

	void Start () 
    {
        for (int i = 0; i < lightStands.Length; i++)
        {
            lightStands[i].gameObject.SetActive(false);
        }
        BoxAnim.gameObject.SetActive(false);
	}

    /// <summary>
    /// 给英雄展示的底座设置光效
    /// </summary>
    /// <param name="isShow"></param>
    public void setStandLightHero(bool isShow,bool _isMiddle =false,int _quilty = 1)
    {
        isMiddle = _isMiddle;
        // Converts the one-based level to an index: _quilty 1 selects lightStands[0], so callers
        // must pass a value from 1 to lightStands.Length.
        quilty = _quilty-1;
        if (isShow)
        {
            // Stopping the coroutine by the same name before starting it means that repeated calls
            // restart the 0.2 second delay instead of stacking coroutines.
            StopCoroutine ("delayShowStandEff");
            StartCoroutine ("delayShowStandEff");
        }
        else
        {
            for (int i = 0; i < lightStands.Length; i++)
            {
                lightStands[i].gameObject.SetActive(false);
            }
        }
    }

    IEnumerator delayShowStandEff()
    {
        yield return new WaitForSeconds(0.2f);
        Vector3 vect3 = lightStands[quilty].transform.localPosition;
        // Only x moves: -0.47 for the middle slot, -1.6 otherwise. The y and z values keep their
        // scene values.
        lightStands[quilty].transform.localPosition = new Vector3((isMiddle ? -0.47f : -1.6f),vect3.y,vect3.z);
        for (int i = 0; i < lightStands.Length; i++)
        {
            // Turns on the chosen stand and turns off the rest in one pass, so at most one stand
            // is lit.
            lightStands[i].gameObject.SetActive(quilty == i);
        }
    }

    /// <summary>
    /// 设置英雄底座状态
    /// </summary>
    /// <param name="_status"></param>
    public void setStandAnimHero(string _status)
    {
        heroGoAnim.PlayInFixedTime(_status);
    }

    /// <summary>
    /// 再来一次点击动画播放
    /// </summary>
    public void playAgainHero()
    {
        StopCoroutine ("delayShowStandEff");
        BootAnim.PlayInFixedTime("Boat_camera");
        CameraAnim.PlayInFixedTime("Cameras_Card");
        CardReturnAnim.gameObject.SetActive(true);
        CardReturnAnim.PlayInFixedTime("Card_Ani");
        heroGoAnim.PlayInFixedTime("HeroOut");
        // Switching the particle object off and straight back on cycles it through disable and
        // enable for the replay.
        partticlesLight.gameObject.SetActive(false);
        partticlesLight.gameObject.SetActive(true);
    }

    /// <summary>
    /// 播放翻转动画
    /// </summary>
    public void playCardAnimHero()
    {
        CardReturnAnim.PlayInFixedTime("Card_Ani_Role");
    }
    /// <summary>
    /// 抽取1次时直接跳过动画
    /// </summary>
    public void skipAnimOneHero()
    {
        // A single-draw skip stops the pending stand light, parks the boat, plays the card flip at
        // once and moves the camera to its end state.
        StopCoroutine ("delayShowStandEff");
        partticlesLight.gameObject.SetActive(false);
        BootAnim.PlayInFixedTime("Boat_Idle");
        playCardAnimHero();
        CameraAnim.PlayInFixedTime("Cameras_Card_End");
    }

    /// <summary>
    /// 抽取10次的时候直接跳过动画
    /// </summary>
    public void skipAnimTenHero()
    {
        StopCoroutine ("delayShowStandEff");
        partticlesLight.gameObject.SetActive(false);
        BootAnim.PlayInFixedTime("Boat_Idle");
        CameraAnim.PlayInFixedTime("Cameras_Card_End");
        // Unlike the single skip, the ten-draw skip hides the card object instead of flipping it.
        CardReturnAnim.gameObject.SetActive(false);
    }

    public void skipAnimEquip()
    {
        
        partticlesLight.gameObject.SetActive(false);
        // Jumps the box to its opened state and makes it visible here, so the opened state shows
        // even if playShowEquipBox never ran.
        BootAnim.PlayInFixedTime("Boat_Idle");

        EquipAnim.PlayInFixedTime("Gain_Ani_Open");
        CameraAnim.PlayInFixedTime("Cameras_Card_End");

        BoxAnim.gameObject.SetActive(true);
        BoxAnim.PlayInFixedTime("BaoXiangOpened");
    }

    public void playAgainEquip()
    {
        BootAnim.PlayInFixedTime("Boat_camera");
        CameraAnim.PlayInFixedTime("Cameras_Card");
        EquipAnim.PlayInFixedTime("Gain_Ani");
        // Hides the box until playShowEquipBox shows it again.
        BoxAnim.gameObject.SetActive(false);

        partticlesLight.gameObject.SetActive(false);
        partticlesLight.gameObject.SetActive(true);
    }

    public void playShowEquipBox()
    {
        BoxAnim.gameObject.SetActive (true);
        BoxAnim.PlayInFixedTime("BaoXiang");
    }
}
