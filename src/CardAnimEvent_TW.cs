/*
 * Forwards each call to the CardAnimHeroEff_TW held in cev, or plays a named sound through
 * CardAnimManager_TW.instance.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
/// <summary>
/// 抽卡动画事件
/// </summary>
public class CardAnimEvent_TW : MonoBehaviour
{
	/// <summary>
	/// 模块动画管理
	/// </summary>
	[SerializeField]
	private CardAnimHeroEff_TW cev;
	[SerializeField]
	private CardAnimEquipEff cevEquip;

	public CardAnimEvent_TW()
	{
	}

	void Start ()
	{

	}

	public void birthHeroEvent()
	{
		cev.birthHero ();
	}

	public void birthHeroEvent_TwoHero()
	{
		cev.birthHeroTwoHero ();
	}

	public void playBirthHeroSound2()
	{
		CardAnimManager_TW.instance.playSound ("ChouCardKnockDoor2", false);
	}

	public void birthHeroEvent_TwoHeroB()
	{
		// Makes the same call as birthHeroEvent_TwoHero; the counter inside birthHeroTwoHero
		// decides whether itemA or itemB appears.
		cev.birthHeroTwoHero ();
	}
	public void showCardEvent()
	{
		cev.showCard ();
		// The 2D card is set up before the current hero model is destroyed.
		cev.heroGo ();
	}
	public void HideHeroA()
	{
		cev.heroGo ();
	}
	public void showQualityEff()
	{
		cev.showQualityEff ();
	}
	public void hideBtnEvent()
	{
		cev.hideBtn ();
	}
	public void heroIdleEvent()
	{
		cev.heroIdle ();
	}

	public void sound_KnowDoor()
	{
		CardAnimManager_TW.instance.playSound ("ChouCardKnockDoor", false);
	}

	public void sound_CardShow()
	{
		// Stops sounds still playing on the card bus so the show sound does not overlap them.
		MasterAudio.StopBus ("card");
		CardAnimManager_TW.instance.playSound ("ChouCardShow", false);
	}
}
