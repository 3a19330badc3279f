/*
 * Maps sig strings to reply callbacks. Set throws on a duplicate key, and Get throws for a key
 * that was never set.
 */
using System;
using System.Collections.Generic;
using FluorineFx.AMF3;
using LitJson;

namespace OldAPI {
	public class CallbackList {
		private Dictionary<string, Action<JsonData>> callbackList = new Dictionary<string, Action<JsonData>>();

		public Action<JsonData> Get(string key) {
			return callbackList[key];
		}

		public void Set(string key, Action<JsonData> value) {
			callbackList.Add(key, value);
		}

		public void Del(string key) {
			callbackList.Remove(key);
		}

		public int Count() {
			return callbackList.Count;
		}
	}
}
