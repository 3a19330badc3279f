/*
 * Plain holder for an experience value, its cap and a level.
 */
using UnityEngine;

public class ExpInfo {
	public int exp;
	public int max;
	public int lv;
}
