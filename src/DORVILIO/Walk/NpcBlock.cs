/*
 * Keeps a static list of each listed NPC's eventBlock object so SetBlockActive can show or hide
 * them all at once. Each Awake replaces the list, and OnDestroy empties it, after which
 * SetBlockActive changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;
namespace DORVILIO.Walk
{
	public class NPCBlock : MonoBehaviour {

		public NPCCtrl[] npcshit;

		static List<GameObject> npcblocks;

		//NPC碰撞块显示隐藏
		public static void SetBlockActive(bool isActive) {
			if (npcblocks == null) return;

			if (npcblocks.Count > 0) {
				foreach (GameObject bGameobject in npcblocks) {
					bGameobject.SetActive(isActive);
				}
			}
		}

		// Use this for initialization
		void Awake () {
			npcblocks = new List<GameObject>();
			for (int i = 0, imax = npcshit.Length; i < imax; ++i) {
                npcblocks.Add(npcshit[i].eventBlock);
			}
		}

		void OnDestroy() {
			if (npcblocks != null) {
				npcblocks.Clear();
			}
		}

		void Start () {

		}
	}
}
