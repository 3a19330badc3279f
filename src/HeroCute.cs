/*
 * Component that holds one inspector-assigned Image field, cute, and has no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroCute : MonoBehaviour {
	[SerializeField]
	private Image cute;
}
