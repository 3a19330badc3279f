/*
 * Shows a pet's experience bar and level. UpdateUI turns lv and exp into a cumulative total, using
 * exp2 for the role and pexp2 for other pets, then either animates curExp toward tarExp over
 * frames or jumps straight to it. UpdateUIBaseExpNext caches the first table row whose cumulative
 * threshold exceeds curExp in bExpNext and draws the slider and texts from it; null means
 * recompute, or max level if nothing is found. For non-role pets, CheckLvMax caps the shown level
 * at the role's level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeroExpProg : UIDataController<User_pet> {
	[SerializeField]
	private UISliderController sldExp;
	[SerializeField]
	private Text txtExpProg;
	[SerializeField]
	private Text txtLv;

	[SerializeField]
	private bool animate = true;

	public bool isExpFull = false;

	/// <summary>
	/// 是否是主角
	/// </summary>
	private bool isRole;
	public bool isAnimating = false;

	public System.Action UpLvCallBack;
	/// <summary>
	/// 当前经验值
	/// </summary>
	private int curExp = -1;
	/// <summary>
	/// 显示的经验值
	/// </summary>
	private int tarExp = -1;

	/// <summary>
	/// 下级所需的经验值
	/// </summary>
	private int expNext = -1;

	/// <summary>
	/// 下一级的经验上限
	/// </summary>
	private int exp2Next = -1;

	public override void UpdateUI() {
		base.UpdateUI();

		Base_pet bp = data.BasePet;
		isRole = data.IsRole();

		Base_exp bexp = DataPort.pet.ListBaseExp.Find((Base_exp d) => {
			return d.lv == data.lv;
		});

		// On the first call curExp starts at the target, so the bar does not animate up from zero;
		// later calls animate from the previous value.
		if (curExp == -1) {
			curExp = (isRole ? bexp.exp2 : bexp.pexp2) + data.exp;
			tarExp = curExp;
		}
		else {
			tarExp = (isRole ? bexp.exp2 : bexp.pexp2) + data.exp;
		}

		// Clearing the cache forces a fresh row lookup for the new total.
		bExpNext = null;

		if (animate) {
			StartCoroutine(UpdateUIProgressRoutine());
		}
		else {
			curExp = tarExp;
			UpdateUIBaseExpNext();
		}

		// StartCoroutine runs up to the first yield synchronously, so bExpNext already reflects
		// the first lookup here.
		if (bExpNext == null) {
			isExpFull = true;
		}
		else {
			isExpFull = false;
		}
	}

	Base_exp bExpNext;
	IEnumerator UpdateUIProgressRoutine() {
		// A running animation picks up the new tarExp, so a second routine only redraws.
		if (isAnimating) {
			UpdateUIBaseExpNext();
            yield break;
		}
		isAnimating = true;
		int interval = 1;
		while (true) {
			UpdateUIBaseExpNext();
			if (bExpNext == null) {
				break;
			}
			// The step is a tenth of the level's span, at least 1: expNext 25 gives 2 per frame
			// and 7 gives 1. The last step is clamped so curExp lands exactly on tarExp.
			interval = expNext / 10;
			interval = interval == 0 ? 1 : interval;
			if (curExp >= tarExp) {
				break;
			}
			curExp += ((curExp + interval >= tarExp) ? tarExp - curExp : interval);
			// Crossing the level threshold clears the cache so the next pass looks up the next
			// level, and fires the level-up sound and callback.
			if (curExp >= exp2Next) {
				bExpNext = null;
				DarkTonic.MasterAudio.MasterAudio.PlaySound("HeroExpUp");
				if (UpLvCallBack != null) {
					UpLvCallBack();
				}
			}
			yield return null;
		}

		isAnimating = false;
		yield return null;
	}

	void UpdateUIBaseExpNext() {
		if (bExpNext == null) {
			string wh = isRole ? "exp2>" + curExp : "pexp2>" + curExp;
			wh += " and lv<=" + (GameConfig.PET_LV_MAX + 1);
			bExpNext = DataPort.pet.ListBaseExp.Find((d) => {
				return isRole ? d.exp2 > curExp && d.lv <= GameConfig.PET_LV_MAX + 1 : d.pexp2 > curExp && d.lv <= GameConfig.PET_LV_MAX + 1;
			});
			if (bExpNext == null) {
				sldExp.fillAmount = 1f;
				txtExpProg.text = "Max";
				if (txtLv != null) {
					txtLv.text = ("L" + GameConfig.PET_LV_MAX) ;
				}
				return;
			}
		}
		expNext = isRole ? bExpNext.exp : bExpNext.pexp;
		exp2Next = isRole ? bExpNext.exp2 : bExpNext.pexp2;
		if (txtLv != null) {
			txtLv.text = ("L" + (bExpNext.lv - 1));
		}
		// Fill is progress within the current level. With exp2Next 300 and expNext 100 the level
		// starts at 200, so curExp 250 gives 0.5 and "E:50%".
		sldExp.fillAmount = 1f * (curExp - (exp2Next - expNext)) / (1f * expNext);
		txtExpProg.text = ("E:" + ((int)(sldExp.fillAmount * 100)) + "%");

		if (!isRole)
			CheckLvMax();
	}

	/// <summary>
	/// 检查甜心等级不超过主角等级及升级经验
	/// </summary>
	void CheckLvMax() {
		// For example, with the role at lv 10 and the pet resolving to lv 12, pet exp becomes one
		// below the pexp2 of lv 11, so the bar shows lv 10 almost full.
		if (bExpNext.lv - 1 > DataPort.user.Role.lv) {
			Base_exp bexp = DataPort.pet.ListBaseExp.Find((Base_exp d) => {
				return d.lv == data.lv;
			});
			Base_exp bexpDst = DataPort.pet.ListBaseExp.Find((Base_exp d) => {
				return d.lv == DataPort.user.Role.lv + 1;
			});

			data.exp = (bexpDst.pexp2 - bexp.pexp2) - 1;
			tarExp = curExp = bexpDst.pexp2 - 1;
			isAnimating = true;
			bExpNext = null;
			UpdateUIBaseExpNext();
		}
	}

	/// <summary>
	/// 获取当前等级(根据当前经验运算得来)
	/// </summary>
	/// <param name="_userPet"></param>
	/// <returns></returns>
	public int GetCurLv(User_pet _userPet) {
		// Always uses the pet columns (pexp2), even for the role, and returns PET_LV_MAX when no
		// higher row exists.
		Base_exp bexp = DataPort.pet.ListBaseExp.Find((Base_exp d) => {
			return d.lv == _userPet.lv;
		});

		int _curExp = bexp.pexp2 + _userPet.exp;

		Base_exp _bExpNext = DataPort.pet.ListBaseExp.Find((d) => {
			return d.pexp2 > _curExp && d.lv <= GameConfig.PET_LV_MAX + 1;
		});

		if (_bExpNext == null)
			return GameConfig.PET_LV_MAX;

		return _bExpNext.lv - 1;
	}
}
