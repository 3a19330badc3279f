// Stand-in for UnityEngine.UI.Image (Unity 5): sprite, fill and type settings; nothing is drawn.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic, ILayoutElement, ICanvasRaycastFilter
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

		public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }

		public enum OriginHorizontal { Left = 0, Right = 1 }

		public enum OriginVertical { Bottom = 0, Top = 1 }

		[SerializeField] Sprite m_Sprite;
		Sprite m_OverrideSprite;
		Type m_Type = Type.Simple;
		bool m_PreserveAspect;
		bool m_FillCenter = true;
		FillMethod m_FillMethod = FillMethod.Radial360;
		float m_FillAmount = 1.0f;
		bool m_FillClockwise = true;
		int m_FillOrigin;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set
			{
				if (m_Sprite == value)
					return;
				m_Sprite = value;
				SetAllDirty();
			}
		}

		public Sprite overrideSprite
		{
			get { return m_OverrideSprite == null ? sprite : m_OverrideSprite; }
			set
			{
				if (m_OverrideSprite == value)
					return;
				m_OverrideSprite = value;
				SetAllDirty();
			}
		}

		public Type type
		{
			get { return m_Type; }
			set { m_Type = value; SetVerticesDirty(); }
		}

		public bool preserveAspect
		{
			get { return m_PreserveAspect; }
			set { m_PreserveAspect = value; SetVerticesDirty(); }
		}

		public bool fillCenter
		{
			get { return m_FillCenter; }
			set { m_FillCenter = value; SetVerticesDirty(); }
		}

		public FillMethod fillMethod
		{
			get { return m_FillMethod; }
			set { m_FillMethod = value; m_FillOrigin = 0; SetVerticesDirty(); }
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); }
		}

		public bool fillClockwise
		{
			get { return m_FillClockwise; }
			set { m_FillClockwise = value; SetVerticesDirty(); }
		}

		public int fillOrigin
		{
			get { return m_FillOrigin; }
			set { m_FillOrigin = value; SetVerticesDirty(); }
		}

		public override Texture mainTexture
		{
			get
			{
				if (overrideSprite != null)
					return overrideSprite.texture;
				// With no sprite this gives the material's texture, or null when there is no
				// material; Unity's gives a white texture when the material has no texture.
				return m_Material != null ? m_Material.mainTexture : null;
			}
		}

		// The rect takes the sprite's size in pixels.
		public override void SetNativeSize()
		{
			var s = overrideSprite;
			if (s == null)
				return;
			var rt = rectTransform;
			if (rt == null)
				return;
			rt.anchorMax = rt.anchorMin;
			// Here and in preferredWidth and preferredHeight the sprite rect is used in pixels as
			// is; Unity's divides it by the image's pixelsPerUnit.
			rt.sizeDelta = new Vector2(s.rect.width, s.rect.height);
			SetAllDirty();
		}

		public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
		{
			// Always true here; Unity's can test the sprite's alpha at that point against a
			// threshold.
			return true;
		}

		public virtual float minWidth { get { return 0; } }
		public virtual float preferredWidth { get { return overrideSprite == null ? 0 : overrideSprite.rect.width; } }
		public virtual float flexibleWidth { get { return -1; } }
		public virtual float minHeight { get { return 0; } }
		public virtual float preferredHeight { get { return overrideSprite == null ? 0 : overrideSprite.rect.height; } }
		public virtual float flexibleHeight { get { return -1; } }
		public virtual int layoutPriority { get { return 0; } }
		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
	}
}
