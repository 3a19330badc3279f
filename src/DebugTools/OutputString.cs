/*
 * Keeps one rolling static log text: Print appends, Log appends with a newline, and Clear empties
 * it.
 */
using System;
using UnityEngine;

namespace DebugTools {
	public class OutputString {
		private static int MAX_OUTPUT_LEN = 10;
		
		private static string _str = string.Empty;
		public static string strvalue {
			get { return _str; }
		}

		public static void SetLineNum(int line) {
			// Negative values become 1; zero is kept as given.
			MAX_OUTPUT_LEN = line;
			if (MAX_OUTPUT_LEN < 0)
				MAX_OUTPUT_LEN = 1;
		}

		public static string Print(string str) {
			
			// When there are too many lines, older ones are dropped. With a limit of 10 and eleven
			// newline-terminated lines (12 pieces), pieces 2 to 10 are kept before the new text is
			// added.
			string[] tmp = _str.Split('\n');
			if (tmp.Length > MAX_OUTPUT_LEN) {
				_str = string.Empty;
				int tempLen = tmp.Length - MAX_OUTPUT_LEN;
				for (int i = tempLen; i < tmp.Length - 1; ++i) {
					_str += (tmp[i] + '\n');
				}
				_str += str;
				
				return _str;
			}

			_str += str;
			
			return _str;
		}
		
		public static void Log(string str) {
			Print(str + "\n");
		}
		
		public static void Clear() {
			_str = string.Empty;
		}
	}
}
