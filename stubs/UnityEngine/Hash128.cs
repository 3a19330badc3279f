// Stand-in for UnityEngine.Hash128.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Hash128
	{
		readonly ulong m_U0, m_U1;

		public Hash128(ulong u0, ulong u1) { m_U0 = u0; m_U1 = u1; }

		public bool isValid { get { return m_U0 != 0 || m_U1 != 0; } }

		public static Hash128 Parse(string hashString)
		{
			string s = (hashString ?? "").Trim();
			if (s.Length > 32) s = s.Substring(0, 32);
			s = s.PadRight(32, '0');
			ulong a, b;
			if (!ulong.TryParse(s.Substring(0, 16), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out a)
				|| !ulong.TryParse(s.Substring(16, 16), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
				return default(Hash128);
			return new Hash128(a, b);
		}

		public override string ToString() { return m_U0.ToString("x16") + m_U1.ToString("x16"); }
		public static bool operator ==(Hash128 a, Hash128 b) { return a.m_U0 == b.m_U0 && a.m_U1 == b.m_U1; }
		public static bool operator !=(Hash128 a, Hash128 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Hash128 && this == (Hash128)o; }
		public override int GetHashCode() { return m_U0.GetHashCode() ^ m_U1.GetHashCode(); }
	}
}
