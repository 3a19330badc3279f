/*
 * Returns a random test uid from 1000 up to 9998.
 */
using System;
using UnityEngine;

namespace DebugTools {
	public class UIDMaker {
		public static int GetUID() {
			return UnityEngine.Random.Range (1000, 9999);
		}
	}
}
