// Stand-in for BestHTTP's JSON helper (BestHTTP.JSON): JSON text to and from dictionaries, lists, strings, doubles and bools.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace BestHTTP.JSON
{
	public static class Json
	{
		/// <summary>An object as Dictionary&lt;string, object&gt;, an array as List&lt;object&gt;, a number as double; null when the text is not JSON.</summary>
		public static object Decode(string json)
		{
			bool success = true;
			return Decode(json, ref success);
		}

		public static object Decode(string json, ref bool success)
		{
			success = true;
			if (json == null)
				return null;
			int index = 0;
			try
			{
				object value = ParseValue(json, ref index);
				SkipWhite(json, ref index);
				if (index != json.Length)
					throw new FormatException("trailing text");
				return value;
			}
			catch (Exception)
			{
				success = false;
				return null;
			}
		}

		static void SkipWhite(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i]))
				i++;
		}

		static object ParseValue(string s, ref int i)
		{
			SkipWhite(s, ref i);
			if (i >= s.Length)
				throw new FormatException("end of text");
			char c = s[i];
			if (c == '{')
			{
				var obj = new Dictionary<string, object>();
				i++;
				SkipWhite(s, ref i);
				if (s[i] == '}') { i++; return obj; }
				while (true)
				{
					SkipWhite(s, ref i);
					string key = ParseString(s, ref i);
					SkipWhite(s, ref i);
					if (s[i++] != ':')
						throw new FormatException(": expected");
					obj[key] = ParseValue(s, ref i);
					SkipWhite(s, ref i);
					char d = s[i++];
					if (d == '}') return obj;
					if (d != ',') throw new FormatException(", expected");
				}
			}
			if (c == '[')
			{
				var list = new List<object>();
				i++;
				SkipWhite(s, ref i);
				if (s[i] == ']') { i++; return list; }
				while (true)
				{
					list.Add(ParseValue(s, ref i));
					SkipWhite(s, ref i);
					char d = s[i++];
					if (d == ']') return list;
					if (d != ',') throw new FormatException(", expected");
				}
			}
			if (c == '"')
				return ParseString(s, ref i);
			if (string.CompareOrdinal(s, i, "true", 0, 4) == 0) { i += 4; return true; }
			if (string.CompareOrdinal(s, i, "false", 0, 5) == 0) { i += 5; return false; }
			if (string.CompareOrdinal(s, i, "null", 0, 4) == 0) { i += 4; return null; }
			int start = i;
			while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0)
				i++;
			if (start == i)
				throw new FormatException("unexpected " + c);
			return double.Parse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		static string ParseString(string s, ref int i)
		{
			if (s[i] != '"')
				throw new FormatException("string expected");
			i++;
			var sb = new StringBuilder();
			while (true)
			{
				char c = s[i++];
				if (c == '"')
					return sb.ToString();
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				char e = s[i++];
				switch (e)
				{
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
					default: sb.Append(e); break;
				}
			}
		}

		/// <summary>JSON text of dictionaries, lists, strings, numbers, bools and null; null if something else is met.</summary>
		public static string Encode(object json)
		{
			var sb = new StringBuilder();
			return Serialize(json, sb) ? sb.ToString() : null;
		}

		static bool Serialize(object value, StringBuilder sb)
		{
			if (value == null) { sb.Append("null"); return true; }
			if (value is string) { SerializeString((string)value, sb); return true; }
			if (value is bool) { sb.Append((bool)value ? "true" : "false"); return true; }
			if (value is IDictionary)
			{
				var d = (IDictionary)value;
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry e in d)
				{
					if (!first) sb.Append(',');
					first = false;
					SerializeString(e.Key.ToString(), sb);
					sb.Append(':');
					if (!Serialize(e.Value, sb)) return false;
				}
				sb.Append('}');
				return true;
			}
			if (value is IEnumerable)
			{
				sb.Append('[');
				bool first = true;
				foreach (var v in (IEnumerable)value)
				{
					if (!first) sb.Append(',');
					first = false;
					if (!Serialize(v, sb)) return false;
				}
				sb.Append(']');
				return true;
			}
			if (value is IConvertible && !(value is char) && !(value is DateTime))
			{
				sb.Append(Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
				return true;
			}
			if (value is char) { SerializeString(value.ToString(), sb); return true; }
			return false;
		}

		static void SerializeString(string s, StringBuilder sb)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}
}
