// Stand-in for UnityEngine.UI.Graphic (Unity 5): colour, material and raycast target of a UI element; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		static Material s_DefaultUI;

		// Left out of the blank filling: a graphic without its own material uses the default one.
		protected Material m_Material;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;

		public static Material defaultGraphicMaterial
		{
			get
			{
				if (s_DefaultUI == null)
					s_DefaultUI = new Material(Shader.Find("UI/Default"));
				return s_DefaultUI;
			}
		}

		public virtual Color color
		{
			get { return m_Color; }
			set
			{
				if (m_Color == value)
					return;
				m_Color = value;
				SetVerticesDirty();
			}
		}

		public virtual bool raycastTarget
		{
			get { return m_RaycastTarget; }
			set { m_RaycastTarget = value; }
		}

		public RectTransform rectTransform
		{
			get { return GetComponent<RectTransform>(); }
		}

		public Canvas canvas
		{
			get { return GetComponentInParent<Canvas>(); }
		}

		public int depth
		{
			get { return -1; }
		}

		public virtual Material defaultMaterial
		{
			get { return defaultGraphicMaterial; }
		}

		public virtual Material material
		{
			get { return m_Material != null ? m_Material : defaultMaterial; }
			set
			{
				if (m_Material == value)
					return;
				m_Material = value;
				SetMaterialDirty();
			}
		}

		public virtual Material materialForRendering
		{
			get { return material; }
		}

		public virtual Texture mainTexture
		{
			get { return null; }
		}

		// Nothing is drawn or laid out here: the dirty marks have nothing to rebuild.
		public virtual void SetAllDirty()
		{
			SetLayoutDirty();
			SetVerticesDirty();
			SetMaterialDirty();
		}

		public virtual void SetLayoutDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }

		public virtual void SetNativeSize() { }

		public virtual void Rebuild(CanvasUpdate update) { }

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { }

		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }

		// A point hits this graphic unless an ICanvasRaycastFilter on it or a parent turns it away,
		// or a CanvasGroup above blocks raycasts.
		public virtual bool Raycast(Vector2 sp, Camera eventCamera)
		{
			if (!isActiveAndEnabled)
				return false;
			var t = transform;
			while (t != null)
			{
				foreach (var c in t.GetComponents<Component>())
				{
					var group = c as CanvasGroup;
					if (group != null && group.enabled && !group.blocksRaycasts)
						return false;
					var filter = c as ICanvasRaycastFilter;
					if (filter != null && !filter.IsRaycastLocationValid(sp, eventCamera))
						return false;
				}
				t = t.parent;
			}
			return true;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			SetAllDirty();
		}
	}

	public enum CanvasUpdate
	{
		Prelayout = 0,
		Layout = 1,
		PostLayout = 2,
		PreRender = 3,
		LatePreRender = 4,
		MaxUpdateValue = 5
	}
}
