/*
 * An exp bottle slot used for hero upgrading. Pressing the item's cell feeds bottles into
 * userPet.exp. A quick tap feeds one bottle on release. Holding longer than 0.3 seconds starts a
 * loop that feeds one bottle every 0.05 seconds until release, the maximum level, or an empty
 * stack.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using DarkTonic.MasterAudio;

public class HeroUpExpBottle : UIDataController<User_item>
{
	[SerializeField] GameObject objAdd;
	public Action<HeroUpExpBottle> onAddExp;	//注册动作为：HeroUpExpController中的OnBottleAddExp
	CommonCell cell;
	public User_pet userPet;
	bool adding;
	bool isDelayAdd;
	bool isJumpCheckLv;

	public override void UpdateUINull(){
		objAdd.SetActive(true);
	}

	public override void UpdateUI ()
	{
		objAdd.SetActive (false);
		cell = CommonCell.Create (transform, Data);
		cell.onPointerDown = OnStartAddExp;
		cell.onPointerUp = OnEndAddExp;
	}

	void OnDestroy ()
	{
		onAddExp = null;
		if (cell != null) {
			cell.Clear ();
		}
	}

	void OnStartAddExp (CommonCell c)
	{
			if (userPet == null || adding || (HeroUpExpController.Instance != null && HeroUpExpController.Instance.expProg.isAnimating) )
					return; 
			Invoke ("delayAdd", 0.3f);
	}

	void delayAdd ()
	{
			adding = true;
			isDelayAdd = true;
			StartCoroutine (RequestRoutine ());
	}

	void OnEndAddExp (CommonCell c)
	{
			if (!isDelayAdd) {
					isJumpCheckLv = true;
					RequestAddExp ();
			}
			CancelInvoke ();
			adding = false;
			isDelayAdd = false;
			StopCoroutine ("RequestRoutine");
			WeakTip.onClickBtnNext (c.gameObject, "ExpWater");
	}

	//请求增加经验
	void RequestAddExp ()
	{
			if (HeroUpExpController.Instance.checkLvMax()) {
					adding = false;
					DataPort.tip.ViewSys (Language.Get (12021, null, '#'), false);
					return;
			}
			// When a level-up is due, a tap (isJumpCheckLv) continues once. The hold loop instead
			// waits 0.5 seconds and then retries through RequestRoutine.
			if (HeroUpExpController.Instance.ChectUpLv ()) {
					if (isJumpCheckLv) {
							isJumpCheckLv = false;
					} else {
							Invoke ("DelayEatExp", 0.5f);
							return;
					}
			}
			// The change is applied locally: one bottle is removed from the stack and its pexp
			// value is added to the pet's exp. When the stack reaches zero, the cell is cleared
			// and Data is set to null.
			data.num--;
			userPet.exp += int.Parse (data.BaseItem.propertyData ["pexp"].ToString ());
			if (data.num <= 0) {
					adding = false;
					cell.Clear ();
					Data = null;
			} else {
					cell.Data = new CommonCellData (data, 0);//data见父类UIDataController
			}
			if (onAddExp != null) {
					onAddExp (this);
			}
			MasterAudio.PlaySound ("HeroExping");
			//执行连吃操作
			StartCoroutine (RequestRoutine ());
	}

		void DelayEatExp ()
		{
				StartCoroutine (RequestRoutine ());
		}
	//自迭代控制吃药速度
	IEnumerator RequestRoutine ()
	{
			if (!adding) {
					yield break;
			}
			yield return new WaitForSeconds (.05f);
			if (!adding) {
					yield break;
			}
			RequestAddExp ();
	}
}
