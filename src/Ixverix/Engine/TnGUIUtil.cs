using UnityEngine;

namespace Ixverix.Engine
{
	/// <summary>
	/// Immediate-mode drawing helpers. Each one sets a GUI colour, draws, then puts the earlier
	/// colour back, so later controls are not tinted.
	/// </summary>
	public class TnGUIUtil
	{
		/// <summary>文字2D显示</summary>
		/// <param name="color">颜色</param>
		/// <param name="text">文本</param>
		/// <param name="style">样式</param>
		/// <param name="options">尺寸</param>
		public static void Label( Color color , string text , GUIStyle style , params GUILayoutOption[] options )
		{
			// The tint goes into GUI.color, which affects the whole label, and the earlier value
			// is kept so it can be restored.
			Color c = SetColorForLabel( color );
			DrawLabel( text , style , options );
			// The restore has to run after the draw. If it were skipped, every control drawn after
			// this one would keep the tint.
			SetColorForLabel( c );
		}

		/// <summary>文字2D显示</summary>
		/// <param name="color">颜色</param>
		/// <param name="text">文本</param>
		/// <param name="options">尺寸</param>
		public static void Label( Color color , string text , params GUILayoutOption[] options )
		{
			Label( color , text , null , options );
		}

		/// <summary>绘制</summary>
		/// <param name="text">文本</param>
		/// <param name="style">样式</param>
		/// <param name="options">尺寸</param>
		private static void DrawLabel( string text , GUIStyle style , params GUILayoutOption[] options )
		{
			// A null style falls back to the current skin's default label style.
			if (style == null)
				GUILayout.Label( text , options );
			else
				GUILayout.Label( text , style , options );
		}

		/// <summary>设置颜色</summary>
		/// <param name="color"></param>
		/// <returns>原先色值</returns>
		private static Color SetColorForLabel( Color color )
		{
			Color c = GUI.color;
			GUI.color = color;
			return c;
		}

		/// <summary>2D按钮</summary>
		/// <param name="color">颜色</param>
		/// <param name="mode">颜色类型</param>
		/// <param name="text">文本</param>
		/// <param name="style">样式</param>
		/// <param name="options">尺寸</param>
		/// <returns>是否点击</returns>
		public static bool Button( Color color , ButtonColorMode mode , string text , GUIStyle style , params GUILayoutOption[] options )
		{
			// The mode decides which GUI colour is changed. The restore uses the same mode so that
			// the same property gets its value back.
			Color c = SetColorForButton( color , mode );
			bool ret = DrawButton( text , style , options );
			SetColorForButton( c , mode );
			return ret;
		}

		/// <summary>2D按钮</summary>
		/// <param name="color">颜色</param>
		/// <param name="mode">颜色类型</param>
		/// <param name="text">文本</param>
		/// <param name="options">尺寸</param>
		/// <returns>是否点击</returns>
		public static bool Button( Color color , ButtonColorMode mode , string text , params GUILayoutOption[] options )
		{
			return Button( color , mode , text , null , options );
		}

		/// <summary>2D按钮</summary>
		/// <param name="textColor">文字颜色</param>
		/// <param name="bgColor">背景颜色</param>
		/// <param name="text">文本</param>
		/// <param name="style">样式</param>
		/// <param name="options">尺寸</param>
		/// <returns>是否点击</returns>
		public static bool Button( Color textColor , Color bgColor , string text , GUIStyle style , params GUILayoutOption[] options )
		{
			// Text and background are separate GUI properties, so each earlier value is saved and
			// restored on its own.
			Color cc = SetColorForButton( textColor , ButtonColorMode.Text );
			Color cb = SetColorForButton( bgColor , ButtonColorMode.Background );
			bool ret = DrawButton( text , style , options );
			SetColorForButton( cc , ButtonColorMode.Text );
			SetColorForButton( cb , ButtonColorMode.Background );
			return ret;
		}

		/// <summary>2D按钮</summary>
		/// <param name="textColor">文字颜色</param>
		/// <param name="bgColor">背景颜色</param>
		/// <param name="text">文本</param>
		/// <param name="options">尺寸</param>
		/// <returns>是否点击</returns>
		public static bool Button( Color textColor , Color bgColor , string text , params GUILayoutOption[] options )
		{
			return Button( textColor , bgColor , text , null , options );
		}

		/// <summary>绘制</summary>
		/// <param name="text">文本</param>
		/// <param name="style">样式</param>
		/// <param name="options">尺寸</param>
		/// <returns>是否点击</returns>
		private static bool DrawButton( string text , GUIStyle style , params GUILayoutOption[] options )
		{
			bool ret;
			if (style == null)
				ret = GUILayout.Button( text , options );
			else
				ret = GUILayout.Button( text , style , options );
			return ret;
		}

		/// <summary>设置颜色</summary>
		/// <param name="color"></param>
		/// <returns>原先色值</returns>
		private static Color SetColorForButton( Color color , ButtonColorMode mode )
		{
			// Text goes to contentColor and Background goes to backgroundColor. Any other mode
			// tints everything through GUI.color.
			Color clr;
			if (mode == ButtonColorMode.Text)
			{
				clr = GUI.contentColor;
				GUI.contentColor = color;
			}
			else if (mode == ButtonColorMode.Background)
			{
				clr = GUI.backgroundColor;
				GUI.backgroundColor = color;
			}
			else
			{
				clr = GUI.color;
				GUI.color = color;
			}
			return clr;
		}

		/// <summary>创建纯色贴图</summary>
		/// <param name="width">宽度</param>
		/// <param name="height">高度</param>
		/// <param name="c">颜色值</param>
		/// <returns></returns>
		public static Texture2D CreateTexture( int width , int height , Color c )
		{
			// Makes a solid texture filled with one colour. A 4×2 texture needs 8 pixels.
			Texture2D png = new Texture2D( width , height );
			int size = width * height;
			Color[] colors = new Color[size];
			for (int i = 0 ; i < size ; i++)
				colors[i] = c;
			png.SetPixels( colors );
			// Apply uploads the pixels to the GPU; without it the texture still shows its initial
			// contents.
			png.Apply();
			return png;
		}
	}
}
