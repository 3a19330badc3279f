// Stand-in for UnityEngine.Renderer / SpriteRenderer / MeshRenderer (Unity 5): material, order and colour; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_Material;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public Material sharedMaterial { get; set; }

		// Asking for the material makes this renderer's own copy of the shared one, as Unity does.
		public Material material
		{
			get
			{
				if (m_Material == null && sharedMaterial != null)
				{
					m_Material = new Material(sharedMaterial);
					m_Material.name = sharedMaterial.name + " (Instance)";
					sharedMaterial = m_Material;
				}
				return m_Material;
			}
			set
			{
				m_Material = value;
				sharedMaterial = value;
			}
		}

		public bool isVisible
		{
			get { return false; }
		}

		// Without a mesh: a point at the transform.
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }

		// The sprite's rectangle placed at the transform, scaled as the transform is.
		public override Bounds bounds
		{
			get
			{
				if (sprite == null)
					return base.bounds;
				Bounds b = sprite.bounds;
				Vector3 s = transform.lossyScale;
				Vector3 c = b.center, e = b.size;
				return new Bounds(transform.position + new Vector3(c.x * s.x, c.y * s.y, c.z * s.z),
					new Vector3(Mathf.Abs(e.x * s.x), Mathf.Abs(e.y * s.y), Mathf.Abs(e.z * s.z)));
			}
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}
}
