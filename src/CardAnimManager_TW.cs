/*
 * Runs the card-draw reveal screen. The static entry points onShowHeroEff and onShowEquipEff both
 * load the "town/ui" bundle under one cache key and hide the main scene and UI canvases. Then they
 * either hand the results to the effect components of an already live instance, or instantiate a
 * new reveal prefab and pass the data to it. Awake publishes the live object in instance and
 * OnDestroy clears it. A static snapshot of pets, keyed by base id, is built by setListOld and
 * read by getListOld. Close destroys the screen, restores the scene and refreshes any draw panel
 * that is still open.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DORVILIO.Walk;
using UnityEngine;
using UnityEngine.UI;

public class CardAnimManager_TW : MonoBehaviour
{
	/// <summary>
	/// Cache key shared by the hero and the equipment load paths, so both reveals load their
	/// bundles under the same entry.
	/// </summary>
	private static string cacheKey = "loadHeroCard";

	public static CardAnimManager_TW instance;

	[SerializeField]
	private AudioClip SoundBGM;

	[SerializeField]
	private AudioClip SoundStart;

	[SerializeField]
	private AudioClip SoundShow;

	[SerializeField]
	private AudioClip SoundKnowDoor;

	[SerializeField]
	private AudioClip SoundKnowDoor2;

	[SerializeField]
	private AudioClip SoundEquipJump;

	/// <summary>
	/// Snapshot keyed by base pet id; each value is a two-element array holding the pet's card
	/// value at index 0 and its lv at index 1. It is null until setListOld runs and null again
	/// after OnDestroy.
	/// </summary>
	private static Dictionary<int, int[]> dict;

	private CardAnimHeroEff_TW cardAnimHero;

	private CardAnimEquipEff cardAnimEquip;

	public GraphicRaycaster graphicRaycaster;

	public GraphicRaycaster graphicRaycasterFront;

	/// <summary>
	/// Returns the shared dictionary itself, so a caller may get null, and a later Clear empties
	/// what the caller holds.
	/// </summary>
	public static Dictionary<int, int[]> getListOld()
	{
		return dict;
	}

	/// <summary>
	/// Rebuilds the snapshot from the current user pets, reusing the existing dictionary when there
	/// is one. When two pets share a base id, the later one overwrites the earlier, so the map
	/// holds one row per base id.
	/// </summary>
	public static void setListOld()
	{
		if (dict != null)
		{
			dict.Clear();
		}
		else
		{
			dict = new Dictionary<int, int[]>();
		}
		List<User_pet> allUserPet = DataPort.pet.GetAllUserPet();
		for (int i = 0; i < allUserPet.Count; i++)
		{
			if (!dict.ContainsKey(allUserPet[i].BasePet.id))
			{
				dict.Add(allUserPet[i].BasePet.id, new int[2]
				{
					allUserPet[i].card,
					allUserPet[i].lv
				});
			}
			else
			{
				dict[allUserPet[i].BasePet.id] = new int[2]
				{
					allUserPet[i].card,
					allUserPet[i].lv
				};
			}
		}
	}

	/// <summary>
	/// The effect components are cached from this GameObject so the static entry points can replay
	/// a draw through instance without instantiating a second prefab.
	/// </summary>
	private void Awake()
	{
		cardAnimHero = base.gameObject.GetComponent<CardAnimHeroEff_TW>();
		cardAnimEquip = base.gameObject.GetComponent<CardAnimEquipEff>();
		instance = this;
	}

	private void Start()
	{
	}

	/// <summary>
	/// Maps a fixed clip name to a serialized clip; an unknown name leaves the clip null and
	/// nothing plays. With isbgn true the clip starts through the playlist controller, otherwise it
	/// plays once as a 2D sound under the "card" key.
	/// </summary>
	public void playSound(string _name, bool isbgn)
	{
		AudioClip audioClip = null;
		switch (_name)
		{
		case "ChouCardBGM":
			audioClip = SoundBGM;
			break;
		case "ChouCardStart":
			audioClip = SoundStart;
			break;
		case "ChouCardKnockDoor":
			audioClip = SoundKnowDoor;
			break;
		case "ChouCardKnockDoor2":
			audioClip = SoundKnowDoor2;
			break;
		case "ChouCardShow":
			audioClip = SoundShow;
			return;
		case "ChouCardEquipJump":
			audioClip = SoundEquipJump;
			break;
		}
		if (audioClip == null)
		{
			return;
		}
		if (isbgn)
		{
			BaseISingleton<Common.SoundManager>.I.StartPlaylist("PlaylistController", audioClip);
		}
		else
		{
			BaseISingleton<Common.SoundManager>.I.PlayKeySound2D(audioClip, "card", null, null, 1f, null, 0f, null, true);
		}
	}

	private void OnDestroy()
	{
		// Clearing instance makes later static calls build a new prefab instead of trying to reuse
		// this one.
		instance = null;
		if ((bool)MainController.instance)
		{
			MainController.instance.setAudio();
		}
		if (dict != null)
		{
			dict.Clear();
		}
		dict = null;
		// Once the reveal screen is gone, the title-receive flow is reopened and then advanced a
		// step.
		DataPort.titleRecevie.Open();
		DataPort.titleRecevie.NextStep();
	}

	public static void onShowHeroEff(List<CardPlayVO_TW> _vos, Action _againFunc, bool isEvolution = false, Action _closeCB = null, bool _setOld = true)
	{
		if ((bool)MainTop.instances)
		{
			MainTop.instances.upDataUI();
		}
		if (isEvolution && _setOld)
		{
			CardAnimManager.setListOld();
		}
		// "town/ui" is always loaded. Each distinct pet pid in _vos, tracked through list2, adds
		// the person and role-audio bundle names once more. Example: pids 7, 7 and 9 give
		// "town/ui" followed by two copies of that pair.
		List<string> list = new List<string>();
		list.Add("town/ui");
		List<int> list2 = new List<int>();
		for (int i = 0; i < _vos.Count; i++)
		{
			if (_vos[i].isPet && !list2.Contains(_vos[i].pet.pid))
			{
				list2.Add(_vos[i].pet.pid);
				string arg = _vos[i].pet.IsRole() ? string.Empty : ("_" + _vos[i].pet.BGrow.phase);
				list.Add("town/person");
				list.Add("audio/role");
				WeakTip.onClickBtnNext(null, "ChouCardScene" + list2[list2.Count - 1]);
			}
		}
		// The loaded callback hides the scene first. An existing screen's hero effect then gets
		// the chance to replay through chouAgain. Only when there is no instance, or chouAgain
		// returns false, is a new prefab parented under the UI controller and given the data.
		AppLoad.LoadAsset(list.ToArray(), cacheKey, delegate()
		{
			closeSceneBG();
			if ((bool)instance && instance.cardAnimHero.chouAgain(_vos, _againFunc))
			{
				return;
			}
			GameObject gameObject = LoadManager.GetBundleAsset<GameObject>("town/ui", "ChouCardAnimEff_Tai");
			gameObject = UnityEngine.Object.Instantiate(gameObject);
			gameObject.transform.SetParent(UIController.instance.transform);
			CardAnimHeroEff_TW component = gameObject.GetComponent<CardAnimHeroEff_TW>();
			component.setData(_vos, _againFunc, isEvolution, _closeCB);
		});
	}

	/// <summary>
	/// Same flow as onShowHeroEff but for equipment results: it loads only "town/ui" and routes
	/// through CardAnimEquipEff.
	/// </summary>
	public static void onShowEquipEff(List<Base_equip> _list, Action _againFunc)
	{
		AppLoad.LoadAsset(new List<string>
		{
			"town/ui"
		}.ToArray(), cacheKey, delegate()
		{
			closeSceneBG();
			if ((bool)instance && instance.cardAnimEquip.chouAgain(_list, _againFunc))
			{
				return;
			}
			GameObject gameObject = LoadManager.GetBundleAsset<GameObject>("town/ui", "ChouCardAnimEff_Tai");
			gameObject = UnityEngine.Object.Instantiate(gameObject);
			gameObject.transform.SetParent(UIController.instance.transform);
			CardAnimEquipEff component = gameObject.GetComponent<CardAnimEquipEff>();
			component.setData(_list, _againFunc);
		});
	}

	/// <summary>
	/// With isShow false this hides the scene, the NPCs, both canvases, both UI cameras and the
	/// note view. With true it shows all of those again except the scene, because the
	/// ControllerScene call only runs when hiding.
	/// </summary>
	private static void closeSceneBG(bool isShow = false)
	{
		if ((bool)ControllerScene.instance && !isShow)
		{
			ControllerScene.instance.setShowHideScene(isShow);
		}
		if (!isShow)
		{
			NPCCreater.Hide();
		}
		else
		{
			NPCCreater.Show();
		}
		if ((bool)UIController.instance)
		{
			UIController.instance.canvasMain.gameObject.SetActive(isShow);
			UIController.instance.cameraUI.gameObject.SetActive(isShow);
			UIController.instance.cameraUIFront.gameObject.SetActive(isShow);
			UIController.instance.canvasFront.gameObject.SetActive(isShow);
		}
		DataPort.note.View(isShow);
	}

	public void Close()
	{
		// Unity defers Destroy to the end of the frame, so the restore steps below still run, and
		// OnDestroy afterwards clears instance and the snapshot.
		WeakTip.onClickBtnNext(base.gameObject, "Close");
		if ((bool)TipPowerUpV2.instance)
		{
			UnityEngine.Object.Destroy(TipPowerUpV2.instance.gameObject);
		}
		UnityEngine.Object.Destroy(base.gameObject);
		closeSceneBG(true);
		if ((bool)UIViewManager.instance)
		{
			UIViewManager.instance.SearchViews();
		}
		DataPort.redMessage.UpdateMessageByName("all");
		// Each draw panel that is still active either replays its model or shows its reward, now
		// that the main UI is visible again.
		if ((bool)CardHeroNormal_TW.instances && CardHeroNormal_TW.instances.gameObject.activeSelf)
		{
			CardHeroNormal_TW.instances.onVisible();
		}
		if ((bool)CardHeroLimit_TW.instances && CardHeroLimit_TW.instances.gameObject.activeSelf)
		{
			CardHeroLimit_TW.instances.onVisible();
		}
		if ((bool)DrawHeroCardNormal_TW.instance && DrawHeroCardNormal_TW.instance.gameObject.activeSelf)
		{
			DrawHeroCardNormal_TW.instance.showExpAward();
		}
		if ((bool)DrawHeroCardLimit_TW.instance && DrawHeroCardLimit_TW.instance.gameObject.activeSelf)
		{
			DrawHeroCardLimit_TW.instance.showExpAward();
		}
	}
}
