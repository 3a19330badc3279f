// Stand-in for UnityEngine.UI.Text (Unity 5): the string and its font settings; sizes are estimated, not measured.
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
	public class Text : MaskableGraphic, ILayoutElement
	{
		static readonly Regex richTag = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");

		[SerializeField] protected string m_Text = string.Empty;
		[SerializeField] Font m_Font;
		int m_FontSize = 14;
		FontStyle m_FontStyle = FontStyle.Normal;
		TextAnchor m_Alignment = TextAnchor.UpperLeft;
		bool m_RichText = true;
		float m_LineSpacing = 1f;

		public virtual string text
		{
			get { return m_Text; }
			set
			{
				if (value == null)
					value = string.Empty;
				if (m_Text == value)
					return;
				m_Text = value;
				SetVerticesDirty();
				SetLayoutDirty();
			}
		}

		public Font font
		{
			get { return m_Font; }
			set { m_Font = value; SetAllDirty(); }
		}

		public int fontSize
		{
			get { return m_FontSize; }
			set { m_FontSize = value; SetAllDirty(); }
		}

		public FontStyle fontStyle
		{
			get { return m_FontStyle; }
			set { m_FontStyle = value; SetAllDirty(); }
		}

		public TextAnchor alignment
		{
			get { return m_Alignment; }
			set { m_Alignment = value; SetVerticesDirty(); }
		}

		public bool supportRichText
		{
			get { return m_RichText; }
			set { m_RichText = value; SetVerticesDirty(); }
		}

		public float lineSpacing
		{
			get { return m_LineSpacing; }
			set { m_LineSpacing = value; SetLayoutDirty(); }
		}

		/// <summary>
		/// Unlike Unity, whose setters for these properties mark the graphic dirty, these are plain
		/// auto-properties that store the value and trigger no rebuild.
		/// </summary>
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMinSize { get; set; }
		public int resizeTextMaxSize { get; set; }
		public HorizontalWrapMode horizontalOverflow { get; set; }
		public VerticalWrapMode verticalOverflow { get; set; }
		public bool alignByGeometry { get; set; }

		public override Texture mainTexture
		{
			get { return m_Font != null ? m_Font.material != null ? m_Font.material.mainTexture : null : null; }
		}

		// The string as shown: rich-text tags take no room.
		string Shown()
		{
			return m_RichText ? richTag.Replace(m_Text, string.Empty) : m_Text;
		}

		// Without glyphs, a wide (CJK) character counts one font size and any other half of one.
		public virtual float preferredWidth
		{
			get
			{
				float widest = 0f;
				foreach (var line in Shown().Split('\n'))
				{
					float w = 0f;
					foreach (char c in line)
						w += c > 0x2E7F ? m_FontSize : m_FontSize * 0.5f;
					if (w > widest)
						widest = w;
				}
				return widest;
			}
		}

		// Lines break at '\n' and, unless the text overflows horizontally, where the rect's width runs out.
		public virtual float preferredHeight
		{
			get
			{
				// Unity measures real glyphs with a text generator, but here the size is
				// estimated. For example, "ab中" at size 14 is 7 + 7 + 14 = 28 wide, and in a
				// 20-wide wrapping rect it takes ceil(1.4) = 2 lines, so it is 28 high.
				float width = rectTransform != null ? rectTransform.rect.width : 0f;
				int lines = 0;
				foreach (var line in Shown().Split('\n'))
				{
					float w = 0f;
					foreach (char c in line)
						w += c > 0x2E7F ? m_FontSize : m_FontSize * 0.5f;
					if (horizontalOverflow == HorizontalWrapMode.Wrap && width > 0f && w > width)
						lines += Mathf.CeilToInt(w / width);
					else
						lines++;
				}
				return lines * m_FontSize * m_LineSpacing;
			}
		}

		public virtual float minWidth { get { return 0; } }
		public virtual float flexibleWidth { get { return -1; } }
		public virtual float minHeight { get { return 0; } }
		public virtual float flexibleHeight { get { return -1; } }
		public virtual int layoutPriority { get { return 0; } }
		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
	}

	public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }

	public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }
}
