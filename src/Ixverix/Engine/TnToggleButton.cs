/*
 * Cycles a GUILayout button through a fixed list of labels. Init stores the labels and starts at
 * state zero, and each click in Draw advances to the next label, wrapping back to the first.
 */
using UnityEngine;

namespace Ixverix.Engine
{
	/// <summary>多态循环切换的按钮，在 GUILayout 模式下十分有用</summary>
	public class TnToggleButton
	{
		private GUIContent[] m_contents;
		private int m_index = -1;

		public int StateIndex
		{
			get
			{
				return m_index;
			}
			set
			{
				m_index = value;
			}
		}

		public int StateCount
		{
			get
			{
				if (m_contents == null)
					return 0;
				else
					return m_contents.Length;
			}
		}

		public void Init( string[] texts )
		{
			GUIContent[] contents = new GUIContent[texts.Length];
			for (int i = 0 ; i < contents.Length ; i++)
				contents[i] = new GUIContent( texts[i] );
			Init( contents );
		}

		public void Init( GUIContent[] contents )
		{
			m_contents = contents;
			m_index = 0;
		}

		public bool Draw( params GUILayoutOption[] options )
		{
			GUIContent content = m_contents[m_index];
			if (GUILayout.Button( content , options ))
			{
				m_index++;
				// With three labels, a click on state 2 gives 3 % 3 = 0, which returns to the
				// first label.
				m_index %= m_contents.Length;
				return true;
			}
			return false;
		}
	}
}
