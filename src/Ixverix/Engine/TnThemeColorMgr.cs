/*
 * Keeps theme colours by name. Add overwrites any entry with the same name, Get returns null for
 * an unknown name, and Clear empties the store.
 */
using System.Collections.Generic;

namespace Ixverix.Engine
{
	public class TnThemeColorMgr
	{
		private Dictionary<string , TnThemeColor> m_themeColors = new Dictionary<string , TnThemeColor>();

		public int Count
		{
			get
			{
				return m_themeColors.Count;
			}
		}

		public void Add( string name , TnThemeColor themeColor )
		{
			m_themeColors[name] = themeColor;
		}

		public TnThemeColor Get( string name )
		{
			TnThemeColor color = null;
			m_themeColors.TryGetValue( name , out color );
			return color;
		}

		public void Clear()
		{
			m_themeColors.Clear();
		}
	}
}
