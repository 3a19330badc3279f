/*
 * Ties the marquee to this object's lifetime. Enabling shows the world chat scroll and the goto
 * tips, and, if the marquee feature is open, shows the note container as forceView says; disabling
 * hides them again.
 */
using LitJson;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Hashtable = System.Collections.Hashtable;

public class NoteUIController : MonoBehaviour {
	
	/// <summary>
	/// When false, enabling this object leaves the note container hidden.
	/// </summary>
	[SerializeField] private bool forceView = true;
	
	//====================
	void OnEnable () {
		if (ChatWorldScroll.instance != null) {
			ChatWorldScroll.instance.SetScrollShowHide (true);
		}
		TipGoto.SetShowHide (true);

		if (!OpenFunc.IsOpen(BtnFuncCellType.p跑马灯))
		{
			return;
		}
		DataPort.note.OpenNote();
		DataPort.note.ViewContainer(forceView);
	}

	void OnDisable ()
	{
		if (ChatWorldScroll.instance != null) {
			ChatWorldScroll.instance.SetScrollShowHide (false);
		}
		TipGoto.SetShowHide (false);

		if (!OpenFunc.IsOpen(BtnFuncCellType.p跑马灯))
		{
			return;
		}
		DataPort.note.OpenNote();
		DataPort.note.ViewContainer(false);
	}
	void Start () {
	}
	//------------------
	void Update () {

	}
}
