// Stand-in for UnityEngine.LayerMask: Unity's built-in layers, other names get the next free layer from 8.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			lock (s_Layers)
			{
				int l;
				if (s_Layers.TryGetValue(layerName, out l)) return l;
				// An unknown name claims the lowest free layer from 8 upward and keeps it, where
				// Unity returns -1 for any layer not set in the project.
				l = 8;
				while (s_Layers.ContainsValue(l)) l++;
				if (l > 31) return -1;
				s_Layers[layerName] = l;
				return l;
			}
		}

		public static string LayerToName(int layer)
		{
			lock (s_Layers)
				foreach (var kv in s_Layers) if (kv.Value == layer) return kv.Key;
			return "";
		}

		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames)
			{
				int l = NameToLayer(n);
				if (l >= 0) m |= 1 << l;
			}
			return m;
		}
	}
}
