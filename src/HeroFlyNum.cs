/*
 * Shows a number or string on a label, moves it with iTween to a target's world position over the
 * given time, and then calls OnMoveEnd once with itself.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class HeroFlyNum : MonoBehaviour {
	[SerializeField]
	private Text txtNum;

	public System.Action<HeroFlyNum> OnMoveEnd;

	void Start() {

	}

	void Update() {

	}

	public void FlyTo(int num, Transform target, float time) {
		txtNum.text = num.ToString();
		SetITween(target, time);
	}

	public void FlyTo(float num, Transform target, float time) {
		txtNum.text = num.ToString();
		SetITween(target, time);
	}

	public void FlyTo(string value, Transform target, float time) {
		txtNum.text = value.ToString();
		SetITween(target, time);
	}

	void SetITween(Transform target, float time) {
		Hashtable ht = new Hashtable();
		ht = new Hashtable();
		ht.Add("time", time);
		ht.Add("islocal", false);
		ht.Add("position", target.transform.position);
		// iTween calls MoveEnd by name on this GameObject, so renaming MoveEnd breaks the
		// completion callback.
		ht.Add("oncomplete", "MoveEnd");
		iTween.MoveTo(this.gameObject, ht);
	}

	public void MoveEnd() {
		if (OnMoveEnd != null) {
			OnMoveEnd(this);
		}
		// Cleared after the call, so each assigned callback fires at most once.
		OnMoveEnd = null;
	}

	void OnDestroy() {
		OnMoveEnd = null;
	}
}
