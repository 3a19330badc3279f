// Stand-in for UnityEngine.UI.MaskableGraphic (Unity 5).
namespace UnityEngine.UI
{
	public abstract class MaskableGraphic : Graphic
	{
		[SerializeField] bool m_Maskable = true;

		public bool maskable
		{
			get { return m_Maskable; }
			// Only stores the flag; Unity's also marks the material dirty to rebuild the mask
			// stencil.
			set { m_Maskable = value; }
		}
	}
}
