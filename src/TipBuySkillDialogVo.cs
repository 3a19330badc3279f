/*
 * Callbacks the buy-skill dialog runs from its VIP and buy buttons.
 */
using System;
using UnityEngine;

public class TipBuySkillDialogVo {
	public Action OnClickVIP;
	public Action OnClickBuySkill;
}
