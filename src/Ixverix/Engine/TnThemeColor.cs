/*
 * Pairs two colours per theme entry, and a process-wide static flag picks which one the color
 * property returns.
 */
using UnityEngine;

namespace Ixverix.Engine
{
	public class TnThemeColor
	{
		public Color freeColor = Color.white;
		public Color proColor = Color.white;
		public static bool useProColor = true;

		public Color color
		{
			get
			{
				if (useProColor == false)
					return freeColor;
				else
					return proColor;
			}
		}
	}
}
