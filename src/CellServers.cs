/*
 * Holds the CellServer rows assigned in the Inspector for one group.
 */
using LitJson;

using UnityEngine;
using UnityEngine.UI;

public class CellServers : MonoBehaviour {
	[SerializeField] public CellServer[] cell;
}
